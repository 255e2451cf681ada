/*
 * Initializes each child tile named DayNode1, DayNode2 and so on, one per gift table entry, with
 * the current day.
 */
using UnityEngine;

class DailyNodeSpawner : MonoBehaviour
{
	[SerializeField]
	private Transform NodesParent;

	private string NodeName = "DayNode";
	internal void Init(int day)
	{
		for (int i = 0; i < Constants.EVERYDAY_GIFTS.Length; i++)
		{
			NodesParent.FindChild(NodeName + (i + 1)).GetComponent<DailyBonusNode>().Initialize(day);
		}
	}
}
