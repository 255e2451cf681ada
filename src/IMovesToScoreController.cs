/*
 * Adds points for moves and signals completion through the given callback.
 */
using System;

public interface IMovesToScoreController
{
    void AddPointsForMoves(Action callback);
}
