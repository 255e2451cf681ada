/*
 * Holds the three item-type lists that SnowMechanic reads to decide where snow may spread.
 * NonSerialized keeps them out of the Inspector, so only these initial values apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SnowMechanicView : MonoBehaviour
{
    /// <summary>
    /// A target cell's main item must be one of these types.
    /// </summary>
    [NonSerialized] public List<ItemType> AvailableMainItems = new List<ItemType>
    {
        ItemType.Tile,
        ItemType.DownItem,
        ItemType.Diamond,
        ItemType.Spirit,
        ItemType.Bird,
        ItemType.Cookie
    };

    [NonSerialized] public List<ItemType> AvailableLockItems = new List<ItemType>
    {
        ItemType.Yeti, ItemType.Lock
    };

    [NonSerialized] public List<ItemType> DisabledSubstrateItems = new List<ItemType>
    {
        ItemType.SpinnerCell
    };
}
