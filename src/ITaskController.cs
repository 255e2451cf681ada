/*
 * Level task control: it holds the current targets, checks each item against them, ends the level
 * as a win or a loss, and filters the targets by TaskType into a LevelTarget subtype.
 */
using Windows;

using System.Collections.Generic;
using UnityEngine;

public interface ITaskController
{
    List<LevelTarget> CurrentTargets { get; }
    void CheckTasksForItem(BaseItem item);
    void FixParentPosition(Vector3 position);
    void WinGame();
    void LoseGame(LevelDefeatCallReason callReason);
    bool IsInTask(TaskType taskType, bool returnFalseIfComplete);
    List<T> GetCurrentTargetsOfType<T>(TaskType taskType) 
        where T : LevelTarget;
    bool IsAllTargetsCompleted();
}
