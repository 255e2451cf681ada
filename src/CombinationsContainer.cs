/*
 * Groups the items to destroy by combination type, keeping a separate list for each type.
 */
using System.Collections.Generic;

public class CombinationsContainer {
    public Dictionary<CombinationType, List<CombinationInfo>> Combinations = new Dictionary<CombinationType, List<CombinationInfo>>();

    public void AddCombinationInfo(CombinationType type, CombinationInfo info) {
        // The list is created on first use of a type, so repeated adds of the same type append to
        // one list.
        if (!Combinations.ContainsKey(type)) Combinations.Add(type, new List<CombinationInfo>());
        Combinations[type].Add(info);
    }

    public bool IsEmpty() {
        // True only when no type has been added, because every list created here receives an item
        // straight away.
        return Combinations.Count == 0;
    }
}

public class CombinationInfo {
    public List<BaseItem> Items = new List<BaseItem>();
    public BaseItem Center;
}
