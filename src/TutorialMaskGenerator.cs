/*
 * Sets up the tutorial's mask mesh. In Awake it loads a prebuilt mesh from Resources by level,
 * level type and step, assigns it to the MeshFilter, and adds or removes a MeshCollider according
 * to isGenerateCollider. The helper methods work on a 12 by 12 vertex grid with 11 by 11 cells:
 * CalculateVertex places the vertices and pulls the border rows and columns out to the upperRight
 * extents, CalculateUv alternates between fixed texture coordinates, and AddTriangles emits two
 * triangles for each cell that is not in Ignore or IgnoreRects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialMaskGenerator : MonoBehaviour
{
	public int Level;
	public int Step;
	public LevelType LevelType;

	private const int X_LENGTH = 12;

	private const int Y_LENGTH = 12;

	private MeshFilter _meshFilter;

	private MeshRenderer _meshRenderer;

	[SerializeField]
	private Vector2 nativeResolution = new Vector2(640f, 960f);

	[SerializeField]
	private Rect[] IgnoreRects;

	public bool isGenerateCollider;

	private string MeshName
	{
		get
		{
			return (!this.isGenerateCollider) ? "VisibleMesh" : "SelectedMesh";
		}
	}

	private void Awake()
	{
		this._meshFilter = base.GetComponent<MeshFilter>();
		this._meshRenderer = base.GetComponent<MeshRenderer>();
		// For example, Level 3, Step 2, a Normal level and no collider load
		// "Meshes/3/VisibleMeshStep2". Other level types use the folder "Season3" instead.
		Mesh mesh = Resources.Load(string.Format("Meshes/{0}/{1}", (LevelType != LevelType.Normal) ? ("Season" + Level) : Level.ToString(), MeshName + "Step" + Step), typeof(Mesh)) as Mesh;
		this.SetMesh(mesh);
	}

	private void SetMesh(Mesh mesh)
	{
		this._meshFilter.mesh = mesh;
		// With the collider flag set, an existing MeshCollider is reused or a new one is added.
		// With it unset, any MeshCollider is destroyed at once.
		if (this.isGenerateCollider)
		{
			MeshCollider meshCollider = base.GetComponent<MeshCollider>();
			if (meshCollider == null)
			{
				meshCollider = base.gameObject.AddComponent<MeshCollider>();
			}
			meshCollider.sharedMesh = mesh;
		}
		else
		{
			MeshCollider component = base.GetComponent<MeshCollider>();
			if (component != null)
			{
				Object.DestroyImmediate(component);
			}
		}
	}

	private Vector3 CalculateVertex(int i, int j, Vector3 fieldStart, Vector3 upperRight)
	{
		Vector3 result = Vector3.zero;
		// Interior vertices step CELL_SIZE to the right for each i and CELL_SIZE down for each j.
		Vector3 vector = new Vector3(fieldStart.x + (float)(Constants.CELL_SIZE * i), fieldStart.y - (float)(Constants.CELL_SIZE * j));
		result = vector;
		// Border vertices are moved out: the first row and column take the upperRight y and x, and
		// the last row and column (index 11) take their negatives. For example, i 11 and j 0 gives
		// the negative of upperRight.x with upperRight.y.
		if (j == 0)
		{
			if (i == 0)
			{
				result = new Vector3(upperRight.x, upperRight.y, upperRight.z);
			}
			else if (i == 11)
			{
				result = new Vector3(-upperRight.x, upperRight.y, upperRight.z);
			}
			else
			{
				result = new Vector3(vector.x, upperRight.y, upperRight.z);
			}
		}
		else if (i == 0)
		{
			if (j == 11)
			{
				result = new Vector3(upperRight.x, -upperRight.y, upperRight.z);
			}
			else if (j != 0)
			{
				result = new Vector3(upperRight.x, vector.y);
			}
		}
		else if (j == 11)
		{
			if (i != 11)
			{
				result = new Vector3(vector.x, -upperRight.y);
			}
			else
			{
				result = new Vector3(-upperRight.x, -upperRight.y);
			}
		}
		else if (i == 11)
		{
			result = new Vector3(-upperRight.x, vector.y);
		}
		return result;
	}

	private Vector2 CalculateUv(int i, int j, ref bool upperUv, ref bool rightUv)
	{
		float u = 0f;
		float v = 0f;
		if (upperUv)
		{
			v = 0.61f;
			// The flags flip on each call. Starting from upper true and right false, four calls
			// give (0.243, 0.61), (0.243, 0.578), (0.198, 0.61) and (0.198, 0.578), and the cycle
			// then repeats.
			rightUv = !rightUv;
		}
		else
		{
			v = 0.578f;
		}
		if (rightUv)
		{
			u = 0.243f;
		}
		else
		{
			u = 0.198f;
		}
		upperUv = !upperUv;
		return new Vector2(u, v);
	}

	private void AddTriangles(List<int> triangles)
	{
		int xCellCount = 11;
		int yCellCount = 11;
		for (int i = 0; i < xCellCount; i++)
		{
			for (int j = 0; j < yCellCount; j++)
			{
				bool isIgnored = false;
				foreach (ItemCoords ic in this.Ignore)
				{
					// Cell (i, j) is matched against the coordinates (i-1, j-1), for both the
					// Ignore list and the rectangles.
					if (ic.I == i - 1 && ic.J == j - 1)
					{
						isIgnored = true;
						break;
					}
				}
				foreach (Rect r in this.IgnoreRects)
				{
					if (r.Contains(new Vector2((float)(i - 1), (float)(j - 1))))
					{
						isIgnored = true;
					}
				}
				if (!isIgnored)
				{
					// Vertex index is i times 12 plus j. The cell at i 0 and j 0 gives the
					// triangles 1, 0, 12 and 12, 13, 1.
					triangles.Add(i * Y_LENGTH + 1 + j);
					triangles.Add(i * Y_LENGTH + j);
					triangles.Add(i * Y_LENGTH + Y_LENGTH + j);
					triangles.Add(i * Y_LENGTH + Y_LENGTH + j);
					triangles.Add(i * Y_LENGTH + Y_LENGTH + 1 + j);
					triangles.Add(i * Y_LENGTH + 1 + j);
				}
			}
		}
	}
    
	public List<ItemCoords> Ignore;
}
