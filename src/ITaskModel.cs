 /*
  * Read-only task state: whether the level is won, and the current targets.
  */
 using System.Collections.Generic;

 public interface ITaskModel
 {
    bool IsWin { get; }
    List<LevelTarget> CurrentTargets { get; }
 }
