/*
 * Finds matches on the game field and groups them into a CombinationsContainer keyed by
 * CombinationType. After a swap, FindCombinationsAfterSwap first tries the special pairings of two
 * super items in both orders. It falls back to a full-board scan only when neither order gives a
 * result. The scan builds horizontal and vertical same-colour runs of three or more, merges
 * crossing runs into Cross figures and classifies the rest by length, picking a centre that
 * prefers the swapped items. The swap items and the ignore list are instance state that lasts
 * across calls: the swap items until the next swap, the ignore list until ClearIgnoredItems.
 */
using System.Collections.Generic;
using System.Linq;

public class CombinationsController : ICombinationsController
{
    #region Fields

    private readonly FieldRepository _fieldRepository;
    /// <summary>
    /// Set by FindCombinationsAfterSwap and read by AddItemsToContainer to pick a run's centre. A
    /// direct FindCombinations call still uses the pair from the last swap.
    /// </summary>
    private BaseItem _firstSwapItem;
    private BaseItem _secondSwapItem;

    /// <summary>
    /// Holds items from runs of three or more in which no item's colourable reports
    /// InvolvedInCombination. FindInLineItems skips these items until ClearIgnoredItems runs. The
    /// horizontal pass fills the list first, so such items also stay out of the vertical pass of
    /// the same scan.
    /// </summary>
    private List<BaseItem> _ignoredItems = new List<BaseItem>();

    #endregion
    #region Public region

    public CombinationsController(FieldRepository fieldRepository)
    {
        _fieldRepository = fieldRepository;
    }

    /// <summary>
    /// The first item is tried as the primary super item, then the second, because
    /// FindSuperCombinations handles each mixed pair in only one order. Example: a Simple first
    /// item with a SuperLong second item returns null on the first try, since Simple hits the
    /// default case. The reversed call then matches and collects every item of the Simple item's
    /// colour.
    /// </summary>
    public CombinationsContainer FindCombinationsAfterSwap(BaseItem firstItem, BaseItem secondItem)
    {
        _firstSwapItem = firstItem;
        _secondSwapItem = secondItem;
        CombinationsContainer result = null;

        result = FindSuperCombinations(firstItem, secondItem);

        if (result == null)
        {
            result = FindSuperCombinations(secondItem, firstItem);
        }
        if(result == null)
        {
            result = FindCombinations();
        }

        return result;
    }

    public CombinationsContainer FindCombinations()
    {
        var horizontalCombinationsLists = FindInLineItems(CombinationDirectionType.Horizontal);
        var verticalCombinationsLists = FindInLineItems(CombinationDirectionType.Vertical);
        return FindFiguresInCombinations(horizontalCombinationsLists, verticalCombinationsLists);
    }

    /// <summary>
    /// Returns an empty container when no unblocked non-Simple items exist; otherwise it holds one
    /// PostWin entry listing them.
    /// </summary>
    public CombinationsContainer FindSuperItems()
    {
        CombinationsContainer result = new CombinationsContainer();
        CombinationInfo superItems = GetAllSuperItems();
        if (superItems.Items.Count > 0)
        {
            result.AddCombinationInfo(CombinationType.PostWin, GetAllSuperItems());
        }
        return result;
    }

    public void ClearIgnoredItems()
    {
        _ignoredItems.Clear();
    }

    #endregion
    #region Private region

    enum CombinationDirectionType
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Returns null when either item lacks a superable part or the pair is not handled in this
    /// order, and the caller then retries with the items reversed. The sound plays whenever both
    /// types rank above Simple in enum order, before the pairing is resolved.
    /// </summary>
    private CombinationsContainer FindSuperCombinations(BaseItem firstItem, BaseItem secondItem)
    {
        CombinationsContainer result = null;
        ISuperable firstSuperable = firstItem.GetSuperableProperty();
        ISuperable secondSuperable = secondItem.GetSuperableProperty();

        if (firstSuperable == null || secondSuperable == null) return null;

        if((firstSuperable.SuperType > SuperType.Simple) && (secondSuperable.SuperType > SuperType.Simple))
        {
            SoundController.Play(SoundType.g_bomb_combo_explode);
        }

        switch (firstSuperable.SuperType)
        {
            case SuperType.SuperLong:
                {
                    IColorable secondColorable = secondItem.GetColorableProperty();

                    switch (secondSuperable.SuperType)
                    {
                        case SuperType.Simple:
                            // A SuperLong with a plain item collects every item sharing the plain
                            // item's colour, centred on the SuperLong.
                            result = GetAllItemsSameColor(firstItem, secondColorable.Color);
                            break;
                        case SuperType.LongHorizontal:
                        case SuperType.LongVertical:
                        case SuperType.Cross:
                            result = GetAllItemsSameColorAndChangeSuperType(firstItem, secondColorable.Color, secondSuperable.SuperType);
                            break;
                        case SuperType.SuperLong:
                            // Two SuperLongs take every item on the field.
                            result = GetAllItemsForTwoSuperLong(firstItem, secondItem);
                            break;
                        default:
                            MelraTor.ReportError(ReportLevel.Error, $"FindSuperCombinations: not implemented case: {firstSuperable.SuperType} and <{secondSuperable.SuperType}>", true);
                            break;
                    }
                }
                break;
            case SuperType.Cross:
                {
                    switch (secondSuperable.SuperType)
                    {
                        case SuperType.Cross:
                            result = GetDoubleSquare(firstItem, secondItem);
                            break;
                        case SuperType.LongHorizontal:
                            result = GetSquareAndChangeSuperType(firstItem, SuperType.LongHorizontal);
                            break;
                        case SuperType.LongVertical:
                            result = GetSquareAndChangeSuperType(firstItem, SuperType.LongVertical);
                            break;
                        // Cross with Simple yields nothing. Cross with SuperLong is picked up by
                        // the reversed call under the SuperLong case.
                        case SuperType.Simple:
                        case SuperType.SuperLong:
                            break;
                        default:
                            MelraTor.ReportError(ReportLevel.Error, $"FindSuperCombinations: not implemented case: {firstSuperable.SuperType} and <{secondSuperable.SuperType}>", true);
                            break;

                    }
                }
                break;
            case SuperType.LongHorizontal:
                {
                    switch (secondSuperable.SuperType)
                    {
                        case SuperType.LongHorizontal:
                        case SuperType.LongVertical:
                            result = GetHorizontalAndVertical(firstItem, secondItem, SuperType.LongHorizontal);
                            break;
                        // Cross pairs are caught by the reversed call under the Cross case, and
                        // SuperLong pairs under the SuperLong case.
                        case SuperType.Simple:
                        case SuperType.Cross:
                        case SuperType.SuperLong:
                            break;
                        default:
                            MelraTor.ReportError(ReportLevel.Error, $"FindSuperCombinations: not implemented case: {firstSuperable.SuperType} and <{secondSuperable.SuperType}>", true);
                            break;
                    }
                }
                break;
            case SuperType.LongVertical:
                {
                    switch (secondSuperable.SuperType)
                    {
                        case SuperType.LongHorizontal:
                        case SuperType.LongVertical:
                            result = GetHorizontalAndVertical(firstItem, secondItem, SuperType.LongVertical);
                            break;
                        case SuperType.Simple:
                        case SuperType.Cross:
                        case SuperType.SuperLong:
                            break;
                        default:
                            MelraTor.ReportError(ReportLevel.Error, $"FindSuperCombinations: not implemented case: {firstSuperable.SuperType} and <{secondSuperable.SuperType}>", true);
                            break;
                    }
                }
                break;
            // Simple and any other first type give null here, which leaves the result to the
            // reversed call or to the regular scan.
            default:
                break;
        }
        return result;
    }

    /// <summary>
    /// Makes the pair one horizontal and one vertical line. If the second item has the same long
    /// type as changedType (the first item's type), it is flipped to the other orientation. The
    /// result is a Simple entry centred on the first item, with the second item as its only member.
    /// </summary>
    private CombinationsContainer GetHorizontalAndVertical(BaseItem firstItem, BaseItem secondItem, SuperType changedType)
    {
        CombinationInfo combination = new CombinationInfo();
        ISuperable secondSuperable = secondItem.GetSuperableProperty();
        switch (changedType)
        {
            case SuperType.LongHorizontal:
                if (secondSuperable.SuperType == SuperType.LongHorizontal)
                {
                    secondSuperable.SetSuperType(SuperType.LongVertical, SuperTypeSetReason.ChangeInCombination);
                }
                break;
            case SuperType.LongVertical:
                if (secondSuperable.SuperType == SuperType.LongVertical)
                {
                    secondSuperable.SetSuperType(SuperType.LongHorizontal, SuperTypeSetReason.ChangeInCombination);
                }
                break;
        }

        combination.Center = firstItem;
        combination.Items.Add(secondItem);
        CombinationsContainer container = new CombinationsContainer();
        container.AddCombinationInfo(CombinationType.Simple, combination);
        return container;
    }

    /// <summary>
    /// Center is left unset. The two swapped items come first, then every other occupied cell, with
    /// no blocker, hole or composability filtering.
    /// </summary>
    private CombinationsContainer GetAllItemsForTwoSuperLong(BaseItem firstItem, BaseItem secondItem)
    {
        CombinationInfo combination = new CombinationInfo();
        combination.Items.Add(firstItem);
        combination.Items.Add(secondItem);
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                if (_fieldRepository.Cells[i, j].Item == null) continue;

                if (_fieldRepository.Cells[i, j].Item == firstItem || _fieldRepository.Cells[i, j].Item == secondItem) continue;
                combination.Items.Add(_fieldRepository.Cells[i, j].Item);
            }
        }
        CombinationsContainer container = new CombinationsContainer();
        container.AddCombinationInfo(CombinationType.SwapTwoSuperLong, combination);
        return container;
    }

    /// <summary>
    /// Skips empty cells, items that cannot compose a combination and cells under a hiding blocker.
    /// The colour is read without a null check, so every composable item is expected to have a
    /// colourable part. GetAllItemsSameColorAndChangeSuperType reads the single
    /// SwapSuperLongAndNotSuperLong entry built here.
    /// </summary>
    private CombinationsContainer GetAllItemsSameColor(BaseItem center, ItemColor color)
    {
        CombinationInfo combination = new CombinationInfo();
        combination.Center = center;
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                var cell = _fieldRepository.Cells[i, j];
                if (cell.Item == null) continue;

                if (!cell.Item.CanComposeCombination() || cell.IsUnderHidingBlocker()) continue;

                var item = _fieldRepository.Cells[i, j].Item;
                IColorable itemColorable = item.GetColorableProperty();
                if (itemColorable.Color == color)
                {
                    combination.Items.Add(_fieldRepository.Cells[i, j].Item);
                }
            }
        }
        CombinationsContainer container = new CombinationsContainer();
        container.AddCombinationInfo(CombinationType.SwapSuperLongAndNotSuperLong, combination);
        return container;
    }

    private CombinationsContainer GetAllItemsSameColorAndChangeSuperType(BaseItem center, ItemColor color, SuperType superType)
    {
        CombinationsContainer container = GetAllItemsSameColor(center, color);
        // Index 0 refers to the single entry GetAllItemsSameColor adds under this type.
        List<BaseItem> items = container.Combinations[CombinationType.SwapSuperLongAndNotSuperLong][0].Items;
        for (int i = 0; i < items.Count; i++)
        {
            BaseItem item = items[i];
            // Items under blockers keep their type but stay in the list.
            if (_fieldRepository.GetCell(item.Coords).IsUnderBlockers()) continue;

            ISuperable superable = item.GetSuperableProperty();
            if (superable == null) continue;
            // Coordinates are captured before SetSuperType and the cell is re-read afterwards, so
            // the list holds whatever item sits in that cell after the change. Unlike the square
            // variant, this converts items whatever their current super type.
            var coords = item.Coords;
            superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
            items[i] = _fieldRepository.GetCell(coords).Item;
        }
        return container;
    }

    /// <summary>
    /// Converts only the unblocked Simple neighbours in the 3x3 square to superType; blocked or
    /// already-super neighbours are kept as they are. The list from GetSquare becomes the
    /// combination's Items, so the caller sees the in-place replacements.
    /// </summary>
    private CombinationsContainer GetSquareAndChangeSuperType(BaseItem center, SuperType superType)
    {
        List<BaseItem> items = GetSquare(center);
        CombinationInfo combination = new CombinationInfo();
        combination.Center = center;
        combination.Items = items;

        for (int i = 0; i < items.Count; i++)
        {
            BaseItem item = items[i];
            if (_fieldRepository.GetCell(item.Coords).IsUnderBlockers()) continue;

            ISuperable superable = item.GetSuperableProperty();
            if (superable != null && superable.SuperType == SuperType.Simple)
            {
                var coords = item.Coords;
                superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
                items[i] = _fieldRepository.GetCell(coords).Item;
            }
        }

        CombinationsContainer container = new CombinationsContainer();
        container.AddCombinationInfo(CombinationType.Simple, combination);
        return container;
    }

    /// <summary>
    /// Joins both 3x3 neighbourhoods without duplicates and without the first item. Example on an
    /// open board, first at (3,3) and second at (3,4): the first square gives 8 items, including
    /// the second item. From the second square's 8 items, (3,3) and the four shared cells are
    /// removed, leaving (2,5), (3,5) and (4,5). That makes 11 items in all.
    /// </summary>
    private CombinationsContainer GetDoubleSquare(BaseItem firstItem, BaseItem secondItem)
    {
        CombinationInfo combination = new CombinationInfo();
        List<BaseItem> items = GetSquare(firstItem);
        List<BaseItem> secondSquareItems = GetSquare(secondItem);
        
        secondSquareItems.RemoveAll((c) => c == firstItem || items.Contains(c));
        items.AddRange(secondSquareItems);
        combination.Center = firstItem;
        combination.Items = items;

        CombinationsContainer container = new CombinationsContainer();
        container.AddCombinationInfo(CombinationType.Simple, combination);
        return container;
    }

    /// <summary>
    /// Returns up to 8 neighbours. Off-field coordinates are skipped on each axis, so a corner item
    /// yields at most 3. Empty cells, holes and the item itself are excluded.
    /// </summary>
    private List<BaseItem> GetSquare(BaseItem item)
    {
        List<BaseItem> items = new List<BaseItem>();
        for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
        {
            if (!_fieldRepository.IsCorrectCoord(i)) continue;

            for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
            {
                if (!_fieldRepository.IsCorrectCoord(j)) continue;

                var target = _fieldRepository.Cells[i, j].Item;
                if (target == null || _fieldRepository.Cells[i, j].IsAnyHole() || target == item) continue;
                items.Add(target);
            }
        }

        return items;
    }

    /// <summary>
    /// Changes verticalCombinations in place: vertical runs merged into a Cross are removed, so the
    /// final vertical loop does not report them again. Each horizontal run becomes either a Cross
    /// with its crossing vertical runs or an entry classified by length.
    /// </summary>
    private CombinationsContainer FindFiguresInCombinations(List<List<BaseItem>> horizontalCombinations, List<List<BaseItem>> verticalCombinations)
    {
        CombinationsContainer allCombinations = new CombinationsContainer();
        var usedCombinations = new List<List<BaseItem>>();

        var toRemoveLists = new List<List<BaseItem>>();

        foreach(var hItems in horizontalCombinations)
        {
            // usedCombinations is filled during the crossing search below. A horizontal run
            // reached through a shared vertical run is therefore skipped when the outer loop gets
            // to it.
            if (usedCombinations.Contains(hItems)) continue;
            toRemoveLists.Clear();

            bool isCrossCombination = false;
            BaseItem center = null;
            foreach (BaseItem item in hItems)
            {
                var vCombinations = verticalCombinations.FindAll(c => c.Contains(item));
                foreach (var combination in vCombinations)
                {
                    foreach (var vItem in combination)
                    {
                        // Every horizontal run that touches any item of this vertical run, hItems
                        // included, is marked used.
                        var crossItems = horizontalCombinations.FindAll((c) => c.Contains(vItem));
                        foreach (var crossingRun in crossItems)
                        {
                            if (!usedCombinations.Contains(crossingRun))
                            {
                                usedCombinations.Add(crossingRun);
                            }
                        }
                    }

                    // A horizontal run of SUPER_LONG_COUNT items is never merged into a cross. Its
                    // crossing vertical runs stay in the list and are reported on their own.
                    if (hItems.Count == Constants.SUPER_LONG_COUNT) continue;

                    isCrossCombination = true;
                    // Only the first crossing vertical run per item is taken, because of the break
                    // below. Each later intersecting item overwrites center, so it ends on the
                    // last one.
                    center = item;

                    if (!toRemoveLists.Contains(combination))
                    {
                        toRemoveLists.Add(combination);
                    }
                    break;
                }
            }
            verticalCombinations.RemoveAll((c) => toRemoveLists.Contains(c));

            if (isCrossCombination)
            {
                CombinationInfo crossCombinationInfo = new CombinationInfo();
                crossCombinationInfo.Center = center;
                var itemsToAdd = hItems.FindAll((c) => c != center && !crossCombinationInfo.Items.Contains(c));
                crossCombinationInfo.Items.AddRange(itemsToAdd);

                foreach (var toRemoveList in toRemoveLists)
                {
                    itemsToAdd = toRemoveList.FindAll((c) => c != center && !crossCombinationInfo.Items.Contains(c));
                    crossCombinationInfo.Items.AddRange(itemsToAdd);
                }

                ISuperable centerIteSuperable = crossCombinationInfo.Center.GetSuperableProperty();
                // When the intersection is not a Simple item, the loop swaps the centre with each
                // unblocked Simple member in turn and does not break. Example: centre X with
                // Simple members [a, b, c] ends with centre c and members [X, a, b]. No item is
                // lost, and the last qualifying member becomes the centre.
                if (centerIteSuperable == null || centerIteSuperable.SuperType != SuperType.Simple) 
                {
                    for (int i = 0; i < crossCombinationInfo.Items.Count; i++)
                    {
                        BaseItem targetItem = crossCombinationInfo.Items[i];
                        if (_fieldRepository.GetCell(targetItem.Coords).IsUnderBlockers()) continue;

                        ISuperable superable = targetItem.GetSuperableProperty();
                        if (superable != null && superable.SuperType == SuperType.Simple)
                        {
                            crossCombinationInfo.Items[i] = crossCombinationInfo.Center;
                            crossCombinationInfo.Center = targetItem;
                        }
                    }
                }

                // Cross entries bypass AddItemsToContainer, so the swap items do not steer their
                // centre.
                allCombinations.AddCombinationInfo(CombinationType.Cross, crossCombinationInfo);

                continue;
            }
            if (hItems.Count < Constants.LONG_COUNT)
            {
                AddItemsToContainer(hItems, allCombinations, CombinationType.Simple);
            }
            else if (hItems.Count < Constants.SUPER_LONG_COUNT)
            {
                // A long horizontal run drops to Simple in two cases: it has exactly LONG_COUNT
                // items with exactly three not flagged InvolvedInCombination, or none of its items
                // is flagged. Otherwise it is registered as LongVertical, while vertical long runs
                // below become LongHorizontal.
                if (CouldntThreeOfFourItemsBeDestroyed(hItems) || CouldntAllItemsBeDestroyed(hItems))
                {
                    AddItemsToContainer(hItems, allCombinations, CombinationType.Simple);
                }
                else
                {
                    AddItemsToContainer(hItems, allCombinations, CombinationType.LongVertical);
                }
            }
            else
            {
                AddItemsToContainer(hItems, allCombinations, CombinationType.SuperLong);
            }
        }
        foreach (var vItems in verticalCombinations)
        {
            if (vItems.Count < Constants.LONG_COUNT)
            {
                AddItemsToContainer(vItems, allCombinations, CombinationType.Simple);
            }
            else if (vItems.Count < Constants.SUPER_LONG_COUNT)
            {
                AddItemsToContainer(vItems, allCombinations, CombinationType.LongHorizontal);
            }
            else
            {
                AddItemsToContainer(vItems, allCombinations, CombinationType.SuperLong);
            }
        }
        return allCombinations;
    }

    /// <summary>
    /// The centre is the first swap item if the run holds it, then the second, then the middle item
    /// for Cross or the first item otherwise. If that pick is under blockers, lacks a superable
    /// part or is already super, the first unblocked Simple item replaces it.
    /// </summary>
    private void AddItemsToContainer(List<BaseItem> items, CombinationsContainer container, CombinationType combinationType)
    {
        BaseItem center = null;
        CombinationInfo combination = new CombinationInfo();
        center = items.FirstOrDefault((c) => c == _firstSwapItem);
        if (center == null)
        {
            center = items.FirstOrDefault((c) => c == _secondSwapItem);
        }
        if(center == null)
        {
            if(combinationType == CombinationType.Cross)
            {
                center = items[items.Count / 2];
            }
            else
            {
                center = items[0];
            }
        }
        ISuperable centerItemSuperable = center.GetSuperableProperty();
        if (_fieldRepository.GetCell(center.Coords).IsUnderBlockers() || centerItemSuperable == null || (centerItemSuperable != null && centerItemSuperable.SuperType != SuperType.Simple))
        {
            foreach (var item in items)
            {
                if (_fieldRepository.GetCell(item.Coords).IsUnderBlockers()) continue;

                ISuperable superable = item.GetSuperableProperty();
                if (superable != null && superable.SuperType == SuperType.Simple)
                {
                    center = item;
                    break;
                }
            }
        }

        combination.Center = center;
        var itemsToAdd = items.FindAll((c) => c != center);
        combination.Items.AddRange(itemsToAdd);

        {
            var doNotSuperate = false;
            ISuperable finalCenterSuperable = center.GetSuperableProperty();
            // An entry built here gets the requested type only when its final centre is Simple;
            // otherwise it is downgraded to Simple. A Simple centre kept under a blocker, because
            // no other Simple item was found, still gets the requested type.
            if (finalCenterSuperable != null && finalCenterSuperable.SuperType != SuperType.Simple || finalCenterSuperable == null)
            {
                doNotSuperate = true;
            }
            if (doNotSuperate)
            {
                container.AddCombinationInfo(CombinationType.Simple, combination);
            }
            else
            {
                container.AddCombinationInfo(combinationType, combination);
            }
        }
    }

    /// <summary>
    /// Horizontal walks the first index of Cells with the second fixed, and Vertical does the
    /// reverse. A run breaks on an empty cell, an ignored item, a hiding blocker, a non-composable
    /// item or a colourable that cannot make combinations. It also breaks on every colour change.
    /// Example for R R G G G B: RR is dropped at the first G, GGG is kept when B arrives, and B is
    /// dropped at the line end.
    /// </summary>
    private List<List<BaseItem>> FindInLineItems(CombinationDirectionType direction)
    {
        var combinations = new List<List<BaseItem>>();
        ItemColor combinationColor = ItemColor.any;

        Cell cell;
        BaseItem currentItem;

        for (var i = 0; i < Constants.FIELD_SIZE; i++)
        {
            var currentCombination = new List<BaseItem>();
            for (var j = 0; j < Constants.FIELD_SIZE; j++)
            {
                switch (direction)
                {
                    case CombinationDirectionType.Horizontal:
                        cell = _fieldRepository.Cells[j, i];
                        break;
                    case CombinationDirectionType.Vertical:
                    default:
                        cell = _fieldRepository.Cells[i, j];
                        break;
                }
                currentItem = cell.Item;

                if (currentItem == null || _ignoredItems.Contains(currentItem) || cell.IsUnderHidingBlocker() || !currentItem.CanComposeCombination() ||  !currentItem.GetColorableProperty().CanMakeCombination)
                {
                    TryToAddCombinationToCommonListAndClear(currentCombination, combinations);
                    // Resetting to any makes the next valid item start a new run.
                    combinationColor = ItemColor.any;
                    continue;
                }

                IColorable itemColorable = currentItem.GetColorableProperty();

                if (itemColorable.Color != combinationColor)
                {
                    TryToAddCombinationToCommonListAndClear(currentCombination, combinations);
                    combinationColor = itemColorable.Color;
                }

                currentCombination.Add(currentItem);
            }
            TryToAddCombinationToCommonListAndClear(currentCombination, combinations);
            // Runs never carry over into the next line.
            combinationColor = ItemColor.any;
        }
        return combinations;
    }

    /// <summary>
    /// Keeps only runs of 3 or more. The run is copied because the caller clears and refills the
    /// same buffer.
    /// </summary>
    private void TryToAddCombinationToCommonListAndClear(List<BaseItem> combination, List<List<BaseItem>> combinations)
    {
        if (combination.Count >= 3)
        {
            combinations.Add(combination.ToList());
            AddItemsToIgnoreIfAllCantBeDestroyed(combination);
        }
        combination.Clear();
    }

    /// <summary>
    /// Runs in which no item is flagged InvolvedInCombination go to the ignore list, which keeps
    /// those items out of later scans until it is cleared.
    /// </summary>
    private void AddItemsToIgnoreIfAllCantBeDestroyed(List<BaseItem> combination)
    {
        if (CouldntAllItemsBeDestroyed(combination))
        {
            _ignoredItems.AddRange(combination);
        }
    }

    /// <summary>
    /// True only for a run of exactly LONG_COUNT items with exactly three items whose colourable
    /// exists and is not flagged InvolvedInCombination. Items without a colourable are not counted.
    /// </summary>
    private bool CouldntThreeOfFourItemsBeDestroyed(List<BaseItem> combination)
    {
        if (combination.Count != Constants.LONG_COUNT) return false;

        var count = 0;
        foreach (var item in combination)
        {
            IColorable itemColorable = item.GetColorableProperty();
            if (itemColorable != null && !itemColorable.InvolvedInCombination)
            {
                count++;
            }
        }

        return count == 3;
    }

    /// <summary>
    /// True when no item has a colourable flagged InvolvedInCombination, which includes an empty
    /// list.
    /// </summary>
    private bool CouldntAllItemsBeDestroyed(List<BaseItem> combination)
    {
        bool result = true;
        foreach (var item in combination)
        {
            IColorable itemColorable = item.GetColorableProperty();
            if (itemColorable != null && itemColorable.InvolvedInCombination)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Collects every unblocked item whose super type is not Simple, scanning the grid's real
    /// dimensions rather than FIELD_SIZE; Center is left unset.
    /// </summary>
    private CombinationInfo GetAllSuperItems()
    {
        CombinationInfo combination = new CombinationInfo();
        List<BaseItem> items = new List<BaseItem>();

        Cell currentCell;
        Cell[,] grid = _fieldRepository.Cells;
        var sizeX = grid.GetLength(0);
        var sizeY = grid.GetLength(1);

        for (var x = 0; x < sizeX; x++)
        {
            for (var y = 0; y < sizeY; y++)
            {
                currentCell = grid[x, y];
                if (currentCell.Item == null) continue;
                if (currentCell.IsUnderBlockers()) continue;
                ISuperable superable = currentCell.Item.GetSuperableProperty();
                if (superable == null) continue;

                if (superable.SuperType != SuperType.Simple)
                {
                    items.Add(currentCell.Item);
                }
            }
        }
        combination.Items = items;
        return combination;
    }

    #endregion
}
