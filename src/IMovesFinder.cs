/*
 * Finds the first possible move and returns it as a list of board items.
 */
using System.Collections.Generic;

public interface IMovesFinder
{
    List<BaseItem> GetFirstPossibleMove();
}
