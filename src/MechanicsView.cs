/*
 * Fixed lists of mechanic types read by MechanicsController: ExecuteOrders sets the sequence in
 * which mechanics are tried, and MechanicsDependingOnFieldChanges picks which ones
 * ResetMechanicsDependingOnFieldChanges resets.
 */
using System.Collections.Generic;
using UnityEngine;

public class MechanicsView : MonoBehaviour
{
    #region Public Fields

    /// <summary>
    /// NonSerialized keeps Unity from saving or overriding these lists in the inspector, so the
    /// order is whatever this initializer gives: Wall is tried first and Spinner last, and a type
    /// left out here is never executed.
    /// </summary>
    [System.NonSerialized]
    public List<MechanicType> ExecuteOrders = new List<MechanicType>()
    {
        MechanicType.Wall,
        MechanicType.Snow,
        MechanicType.Blizzard,
        MechanicType.DownItem,
        MechanicType.Petard,
        MechanicType.Yeti,
        MechanicType.YetiAlpha,
        MechanicType.YetiGeneration,
        MechanicType.Bird,
        MechanicType.Elf,
        MechanicType.ElfGirl,
        MechanicType.BirdGeneration,
        MechanicType.BirdNewGeneration,
        MechanicType.BirdNewSplitGeneration,
        MechanicType.ElfGeneration,
        MechanicType.ElfGirlGeneration,
        MechanicType.Spirit,
        MechanicType.StoneEater,
        MechanicType.Treasure,
        MechanicType.Spinner
    };

    [System.NonSerialized]
    public List<MechanicType> MechanicsDependingOnFieldChanges = new List<MechanicType>()
    {
        MechanicType.DownItem,
        MechanicType.Elf,
        MechanicType.Spirit,
        MechanicType.ElfGirl,
        MechanicType.StoneEater,
        MechanicType.Wall,
        MechanicType.Treasure
    };

    #endregion
}
