/*
 * Holds the mutable goal state, the live targets and the win flag, that task code reads and
 * writes.
 */
using System.Collections.Generic;

public class TaskModel : ITaskModel
{
    public bool IsWin { get; set; }
    public List<LevelTarget> CurrentTargets { get; set; }
}
