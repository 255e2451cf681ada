/*
 * Lays out task nodes for a level's targets and finds the node for a given target. Initialize
 * places one or two nodes, leaves three at their scene positions, fills the nodes in order and
 * hides the leftover ones. GetTaskNode later looks nodes up by target type and subtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class TaskPanel : MonoBehaviour
{
    public TaskShowPlace ShowPlace;

    public List<TaskPanelNode> Nodes = new List<TaskPanelNode>();

    public bool Horizontal = true;

    public float NodeOffset = 100;

    public void Initialize(List<LevelTarget> targets)
    {
        // With more targets than nodes, nothing is initialized or hidden.
        if (targets.Count <= Nodes.Count)
        {
            int targetsCount = targets.Count;

            // The negative value places Nodes[0] on the positive side: with NodeOffset 100 and
            // Horizontal set, Nodes[0] sits at x 60 and Nodes[1] at x -60.
            float nodeOffset = -NodeOffset * 0.6f;
            int count = 0;

            switch (targetsCount)
            {
                case 1:
                    Nodes[0].transform.localPosition = Vector3.zero;
                    break;
                case 2:
                    Nodes[0].transform.localPosition = new Vector3(Horizontal ? -nodeOffset : 0, Horizontal ? 0 : -nodeOffset, -2);
                    Nodes[1].transform.localPosition = new Vector3(Horizontal ? nodeOffset : 0, Horizontal ? 0 : nodeOffset, -2);
                    break;
                case 3:
                    if (Nodes.Count != 3)
                    {
                        Debug.LogError("Nodes.Count != 3");
                    }
                    break;
                default:
                    Debug.LogError("Nodes.Count > 3 or == 0 or null");
                    break;
            }

            for (count = 0; count < targets.Count; count++)
            {
                Nodes[count].Initialize(targets[count], ShowPlace);
            }

            for (; count < Nodes.Count; count++)
            {
                Nodes[count].gameObject.SetActive(false);
            }
        }
    }

    public TaskPanelNode GetTaskNode(LevelTarget data)
    {
        // Uninitialized nodes are skipped; returns null when no node matches.
        return Nodes.FirstOrDefault(c => c.Data != null && c.Data.Type == data.Type && c.Data.SubType == data.SubType);
    }

    [Serializable]
    private class NodePositionsData
    {
        public int Count;
        public List<Vector3> Positions = new List<Vector3>();
    }
}
