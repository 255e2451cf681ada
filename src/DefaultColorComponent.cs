/*
 * Holds an item's color and two combination flags set in the inspector; both flags default to true
 * and only the color changes at runtime, through SetColor.
 */
using UnityEngine;

public class DefaultColorComponent : MonoBehaviour, IColorComponent
{
	[SerializeField] ItemColor _color;
	[SerializeField] bool _canMakeCombination = true;
    [SerializeField] bool _involvedInCombination = true;
	
	public bool CanMakeCombination
	{
	    get
	    {
	        return _canMakeCombination;
	    }
	}

    public bool InvolvedInCombination
    {
        get
        {
            return _involvedInCombination;
        }
    }
	
	public ItemColor Color { get { return _color; } }

	public void SetColor(ItemColor color)
	{
		_color = color;
	}
}
