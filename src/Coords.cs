using System;
using UnityEngine;

[Serializable]
public struct ItemCoords
{
    public int I;
    public int J;

    public ItemCoords(int i, int j)
    {
        I = i;
        J = j;
    }

    public override string ToString()
    {
        return string.Format("({0},{1})", I, J);
    }

	public static bool operator == (ItemCoords coords1, ItemCoords coords2)
	{
        return coords1.I == coords2.I && coords1.J == coords2.J;
	}

	public static bool operator != (ItemCoords coords1, ItemCoords coords2)
	{
        return  coords1.I != coords2.I ||   coords1.J != coords2.J;
	}
}

public static class ItemCoordsExtensions
{
    public static Vector3 GetLocalPosition(this ItemCoords coords)
    {
        // J grows downward: (2,3) maps to (2*CELL_SIZE, -3*CELL_SIZE, 0).
        return new Vector3(coords.I * Constants.CELL_SIZE, coords.J * -Constants.CELL_SIZE);
    }

    public static bool IsNearby(this ItemCoords coords, ItemCoords coordsForComparsion)
    {
        // Only the four orthogonal neighbours count: (1,1) and (1,2) are nearby, while (1,1) and
        // (2,2) are not, and neither are equal coordinates.
        return (coords.I == coordsForComparsion.I && Mathf.Abs(coords.J - coordsForComparsion.J) == 1) ||
               (coords.J == coordsForComparsion.J && Mathf.Abs(coords.I - coordsForComparsion.I) == 1);
    }
}
