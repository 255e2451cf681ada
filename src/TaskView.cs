/*
 * Scene references for the parent of flying task items and for the task panel.
 */
using UnityEngine;

public class TaskView : MonoBehaviour
{
    public Transform TaskParent;
    public TaskPanel TaskPanel;
}
