/*
 * Runs one destroy pass over matched combinations. Destroy turns each combination into a tree of
 * DestroyGroup and DestroyNode objects. While it does so, it records which items take direct
 * damage, which orthogonal neighbours take near damage and which substrate items under them are
 * hit, and adds these up into a pending count. DealDamage then applies near damage and starts one
 * coroutine per group on the view, with DamagePatternsController running each group's pattern.
 * ItemDamaged receives every damage report, lowers the count, removes and releases destroyed
 * items, and fires the stored callback once the count reaches zero. The lists, the count and the
 * callback are shared state that each Destroy call resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class ItemsDestroyController : IItemsDestroyController, IInitializable, IDisposable
{
    /// <summary>
    /// Raised from ItemDamaged for each item reported destroyed, before the item is removed from
    /// the field repository.
    /// </summary>
    public Action<BaseItem> OnItemDestroyed { get; set; }

    /// <summary>
    /// True from the start of Destroy until InvokeCallback has run the callback.
    /// </summary>
    public bool IsDestroying
    {
        get { return _isDestroying; }
        private set { _isDestroying = value; }
    }

    /// <summary>
    /// Result of a line check for one cell. NoBlock lets the line pass through, Block stops it
    /// without hitting that cell, and BlockAndDamageCurrent stops it but still hits that cell's
    /// item.
    /// </summary>
    public enum BlockDestroyResult
    {
        NoBlock,
        Block,
        BlockAndDamageCurrent
    }

    private readonly FieldRepository _fieldRepository;
    private readonly IItemsFactory _itemsFactory;
    /// <summary>
    /// Used only as a MonoBehaviour on which coroutines are started.
    /// </summary>
    private readonly ItemsDestroyView _view;
    private readonly DamagePatternsController _damagePatternsController;
    private readonly HintController _hintController;
    private readonly ItemsPriority _itemsPriority;

    private DestroyData _destroyData;
    private Action _callback;

    private bool _isDestroying;
    /// <summary>
    /// Damage reports still expected through ItemDamaged. ChangeSuperTypeForItem adjusts it when a
    /// changed item or its blocker swaps places in the tally.
    /// </summary>
    private int _itemsToDamageCount;

    /// <summary>
    /// Items given direct damage in this pass. Every add path checks this list, so an item is
    /// damaged at most once per pass, and super-item chains cannot recurse forever.
    /// </summary>
    private List<BaseItem> _alreadyDamageItems = new List<BaseItem>();
    /// <summary>
    /// Substrate items queued under damaged cells. Entries are appended without a duplicate check,
    /// and each append adds one to the expected count.
    /// </summary>
    private List<BaseItem> _alreadyDamageBackItems = new List<BaseItem>();
    /// <summary>
    /// Orthogonal neighbours that get near damage. An item is removed from here when it is picked
    /// for direct damage.
    /// </summary>
    private List<BaseItem> _itemsForNearDamage = new List<BaseItem>();

    public ItemsDestroyController(FieldRepository fieldRepository, IItemsFactory itemsFactory,
        ItemsDestroyView view, DamagePatternsController damagePatternsController,
        HintController hintController, ItemsPriority itemsPriority)
    {
        _fieldRepository = fieldRepository;
        _itemsFactory = itemsFactory;
        _view = view;
        _damagePatternsController = damagePatternsController;
        _hintController = hintController;
        _itemsPriority = itemsPriority;
    }

    /// <summary>
    /// Registers four game event handlers. Dispose removes the same four.
    /// </summary>
    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.ItemDamagedHandler>();
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.DealDamageToNodeHandler>();
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.CheckTaskHandler>();
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.AddPointToScoreEventHandler>();
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.ItemDamagedHandler>();
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.DealDamageToNodeHandler>();
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.CheckTaskHandler>();
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.AddPointToScoreEventHandler>();
    }

    /// <summary>
    /// Finishes once the groups are built and DealDamage has started, not when damage is done. The
    /// end of damage is signalled only through the callback.
    /// </summary>
    public IEnumerator Destroy(CombinationsContainer container, Action callback)
    {
        _hintController.StopHint();
        EventPublisher.Publish(new Events.GameEvents.FieldHasBeenChanged());
        IsDestroying = true;
        _callback = callback;
        // All per-pass state is reset here, which drops anything left from an earlier pass.
        _destroyData = new DestroyData();
        _itemsToDamageCount = 0;
        _alreadyDamageItems.Clear();
        _itemsForNearDamage.Clear();
        _alreadyDamageBackItems.Clear();

        // Combinations are expanded in enumeration order. Because of the duplicate check, an item
        // shared by two combinations lands only in the group that reaches it first.
        foreach (var combination in container.Combinations)
        {
            combination.Value.ForEach(c => AddCombinationToList(combination.Key, c));
        }

        // One report is expected per direct item, per near item and per substrate append. For
        // example, three matched items with two free neighbours and one substrate tile give 3 + 2
        // + 1 = 6.
        _itemsToDamageCount = _alreadyDamageItems.Count + _itemsForNearDamage.Count + _alreadyDamageBackItems.Count;

        // DealDamage starts the group coroutines and returns at once, so this yield ends almost
        // immediately.
        yield return _view.StartCoroutine(DealDamage());
    }

    /// <summary>
    /// Called once per damage report. The pass completes only when the count lands exactly on zero.
    /// </summary>
    public void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f)
    {
        _itemsToDamageCount--;
        if (isDestroyed)
        {
            OnItemDestroyed?.Invoke(item);
            // The item leaves the repository at once, but its object is returned to the factory
            // only after releaseDelay seconds.
            _fieldRepository.RemoveItem(item);
            _view.StartCoroutine(ReleaseItemCoroutine(item, releaseDelay));
        }

        if (_itemsToDamageCount == 0)
        {
            _view.StartCoroutine(InvokeCallback());
        }
    }

    /// <summary>
    /// Item nodes damage their substrate first and then the item's cell. Group nodes run their
    /// nested group as a separate coroutine that is not awaited.
    /// </summary>
    public void DamageNode(DestroyNode node)
    {
        if (node.NodeType == DestroyNodeType.Item)
        {
            foreach (var item in node.BackItems)
            {
                _fieldRepository.DamageBackItem(item);
            }

            _fieldRepository.Damage(node.Item.Coords);
            return;
        }

        _view.StartCoroutine(DamageGroup(node.Group));
    }

    private IEnumerator ReleaseItemCoroutine(BaseItem item, float delay)
    {
        yield return new WaitForSeconds(delay);
        _itemsFactory.ReleaseItem(item);
    }

    /// <summary>
    /// Runs one group in order: the super type change for its centre item, then its substrate
    /// damage, then its damage pattern, which this coroutine waits on.
    /// </summary>
    private IEnumerator DamageGroup(DestroyGroup group)
    {
        // Simple groups skip the change. An unlisted super type is only logged.
        if (group.TargetSuperType != SuperType.Simple)
        {
            switch (group.TargetSuperType)
            {
                case SuperType.LongHorizontal:
                case SuperType.LongVertical:
                case SuperType.Cross:
                case SuperType.SuperLong:
                    ChangeSuperTypeForItem(group.ItemChangedSuperType, group.TargetSuperType);
                    break;
                default:
                    Debug.LogError($"No implementation for {group.TargetSuperType}");
                    break;
            }
        }

        foreach (var item in group.BackItems)
        {
            _fieldRepository.DamageBackItem(item);
        }

        yield return _view.StartCoroutine(_damagePatternsController.DealDamage(group));
    }


    /// <summary>
    /// Near damage goes out before any group starts. The groups then run side by side, because each
    /// coroutine is started and not awaited.
    /// </summary>
    private IEnumerator DealDamage()
    {
        _itemsForNearDamage.ForEach(c =>
        {
            _fieldRepository.DamageAsNear(c.Coords);
        });

        _destroyData.Groups.ForEach(c => { _view.StartCoroutine(DamageGroup(c)); });

        yield break;
    }

    /// <summary>
    /// The centre was counted as direct damage but becomes a super item instead, so its expected
    /// report is taken off. A null item returns without touching the count.
    /// </summary>
    private void ChangeSuperTypeForItem(BaseItem item, SuperType superType)
    {
        if (item == null)
            return;

        var superable = item.GetSuperableProperty();
        if (superable == null)
        {
            _itemsToDamageCount--;
            return;
        }

        superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);

        _itemsToDamageCount--;
        var cell = _fieldRepository.GetCell(item.Coords);
        // On a covered cell, the blocker with the highest priority takes the hit in place of the
        // item. It is counted and the cell is damaged, unless that blocker was already counted
        // this pass.
        if (cell.IsUnderBlockers())
        {
            var itemUnderBlockersWithMaxPriority = _itemsPriority.GetItemWithMaxPriority(cell.Blockers);
            if (!_alreadyDamageItems.Contains(itemUnderBlockersWithMaxPriority))
            {
                _alreadyDamageItems.Add(itemUnderBlockersWithMaxPriority);
                _itemsToDamageCount++;
                _fieldRepository.Damage(item.Coords);
            }
        }
    }

    /// <summary>
    /// Routes each combination type to a builder. The builders differ mainly in the flags they pass
    /// to AddItemToGroup.
    /// </summary>
    private void AddCombinationToList(CombinationType combinationType, CombinationInfo combinationInfo)
    {
        switch (combinationType)
        {
            case CombinationType.Simple:
                AddSimpleCombinationToDestroyGroup(combinationInfo);
                break;
            case CombinationType.Cross:
            case CombinationType.LongHorizontal:
            case CombinationType.LongVertical:
            case CombinationType.SuperLong:
                AddMoveToCenterCombinationToDestroyGroup(combinationType, combinationInfo);
                break;
            case CombinationType.SwapSuperLongAndNotSuperLong:
                AddSuperLongCombinationToDestroyGroup(combinationInfo);
                break;
            case CombinationType.SwapTwoSuperLong:
                AddTwoSuperLongCombinationToDestroyGroup(combinationInfo);
                break;
            case CombinationType.LineBonus:
                AddLineBonusCombinationToDestroyGroup(combinationInfo);
                break;
            case CombinationType.PostWin:
                AddPostWinCombinationToDestroyGroup(combinationInfo);
                break;
            case CombinationType.Other:
                AddOtherCombinationToDestroyGroup(combinationInfo);
                break;
            default:
                Debug.LogError($"No implementation for {combinationType}");
                break;
        }
    }

    /// <summary>
    /// Builds a plain group with no near damage, so any super item among the items still sets off
    /// its own effect. PostWin uses the same build.
    /// </summary>
    private void AddOtherCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        var group = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }

    private void AddPostWinCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        var group = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }

    /// <summary>
    /// Same as the plain build, but tagged LineTopDown for the damage pattern.
    /// </summary>
    private void AddLineBonusCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        var group = new DestroyGroup(SuperType.Simple, DestroyGroupType.LineTopDown);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }

    /// <summary>
    /// The centre and the items are added with near damage on. Super items among them still expand
    /// into their own groups.
    /// </summary>
    private void AddSimpleCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        var group = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
        AddItemToGroup(combinationInfo.Center, group, false, true, false);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, true, false));
        _destroyData.Groups.Add(group);
    }

    /// <summary>
    /// A match that creates a super item. The centre is kept as ItemChangedSuperType and gets the
    /// mapped type in DamageGroup, while the other items are destroyed with near damage. For
    /// example, a LongVertical match turns its centre into a LongVertical item.
    /// </summary>
    private void AddMoveToCenterCombinationToDestroyGroup(CombinationType combinationType,
        CombinationInfo combinationInfo)
    {
        var targetSuperType = SuperType.Simple;
        switch (combinationType)
        {
            case CombinationType.Cross:
                targetSuperType = SuperType.Cross;
                break;
            case CombinationType.LongHorizontal:
                targetSuperType = SuperType.LongHorizontal;
                break;
            case CombinationType.LongVertical:
                targetSuperType = SuperType.LongVertical;
                break;
            case CombinationType.SuperLong:
                targetSuperType = SuperType.SuperLong;
                break;
        }

        var group = new DestroyGroup(targetSuperType, DestroyGroupType.MoveToCenter);
        AddItemToGroup(combinationInfo.Center, group, true, true, false);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, true, false));
        _destroyData.Groups.Add(group);
    }

    /// <summary>
    /// The centre is added as a plain node, so its own effect does not fire again, while the other
    /// items may still chain.
    /// </summary>
    private void AddSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        var group = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
        AddItemToGroup(combinationInfo.Center, group, false, false, true);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }

    /// <summary>
    /// Every listed item is a plain node, so none of them sets off a further effect.
    /// </summary>
    private void AddTwoSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        var group = new DestroyGroup(SuperType.Simple, DestroyGroupType.TwoSuperLong);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, true));
        _destroyData.Groups.Add(group);
    }

    /// <summary>
    /// Node version: substrate is queued only when the cell allows substrate damage.
    /// </summary>
    private void TryToAddBackItem(BaseItem item, DestroyNode node)
    {
        var cell = _fieldRepository.GetCell(item.Coords);
        if (cell.Substrate.Count > 0)
        {
            if (cell.IsCanDamageSubstrate())
            {
                foreach (var substrateItem in cell.Substrate.Values)
                {
                    node.BackItems.Add(substrateItem);
                    _alreadyDamageBackItems.Add(substrateItem);
                }
            }
        }
    }

    /// <summary>
    /// Group version, used for a centre that changes super type. It queues substrate without the
    /// IsCanDamageSubstrate check.
    /// </summary>
    private void TryToAddBackItem(BaseItem item, DestroyGroup group)
    {
        var cell = _fieldRepository.GetCell(item.Coords);
        if (cell.Substrate.Count > 0)
        {
            foreach (var substrateItem in cell.Substrate.Values)
            {
                group.BackItems.Add(substrateItem);
                _alreadyDamageBackItems.Add(substrateItem);
            }
        }
    }

    /// <summary>
    /// asChangingSuperType records the item as the group's change target, and asSimple forces a
    /// plain node. Otherwise a free super item becomes a nested group of everything its effect
    /// reaches, built by recursing with the same rules, so super items in range chain. getNear
    /// queues neighbours for near damage.
    /// </summary>
    private void AddItemToGroup(BaseItem item, DestroyGroup group, bool asChangingSuperType, bool getNear, bool asSimple)
    {
        // Neighbours are gathered before the duplicate check, so an already damaged item still
        // spreads near damage. A covered item spreads none.
        if (getNear && !_fieldRepository.GetCell(item.Coords).IsUnderBlockers())
        {
            AddNearItemsToList(GetCross(item));
        }

        if (_alreadyDamageItems.Contains(item))
            return;

        if (asChangingSuperType)
        {
            group.ItemChangedSuperType = item;
            _alreadyDamageItems.Add(item);
            _itemsForNearDamage.Remove(item);
            TryToAddBackItem(item, group);
        }
        else
        {
            var node = new DestroyNode();

            if (asSimple)
            {
                AddItemToNode(item, node);
            }
            else
            {
                // A covered super item is treated as plain: its effect does not fire and only the
                // node for its cell is built.
                if (_fieldRepository.GetCell(item.Coords).IsUnderBlockers())
                {
                    AddItemToNode(item, node);
                }
                else
                {
                    var superable = item.GetSuperableProperty();

                    if (superable != null)
                    {
                        switch (superable.SuperType)
                        {
                            case SuperType.Simple:
                                AddItemToNode(item, node);
                                break;
                            case SuperType.LongHorizontal:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple,
                                    DestroyGroupType.HorizontalLineFromCenter);
                                // The super item goes in first as a plain node, so it is marked
                                // damaged before its line is scanned. This keeps recursion from
                                // coming back to it and places it at index 0 for
                                // DestroyNode.GetItem.
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetHorizontalLine(item).ForEach(
                                    c => { AddItemToGroup(c, node.Group, false, false, false); });
                                break;
                            case SuperType.LongVertical:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple,
                                    DestroyGroupType.VerticalLineFromCenter);
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetVerticalLine(item).ForEach(c => { AddItemToGroup(c, node.Group, false, false, false); });
                                break;
                            case SuperType.Cross:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.CrossExplosion);
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetSquare(item).ForEach(c => { AddItemToGroup(c, node.Group, false, false, false); });
                                break;
                            case SuperType.SuperLong:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
                                AddItemToGroup(item, node.Group, false, false, true);
                                // GetSameColor can return the super item itself, which the
                                // duplicate check then skips.
                                GetSameColor(item).ForEach(c =>
                                    { AddItemToGroup(c, node.Group, false, false, false); });
                                break;
                        }
                    }
                    else
                    {
                        AddItemToNode(item, node);
                    }
                }
            }

            // An Item node that received no item is dropped rather than added empty.
            if (node.NodeType == DestroyNodeType.Item && node.Item == null)
                return;

            group.Nodes.Add(node);
        }
    }

    /// <summary>
    /// Skips items already directly damaged or already queued, so each neighbour is queued once.
    /// </summary>
    private void AddNearItemsToList(List<BaseItem> nearItems)
    {
        foreach (var item in nearItems)
        {
            if (_alreadyDamageItems.Contains(item) || _itemsForNearDamage.Contains(item))
                continue;

            _itemsForNearDamage.Add(item);
        }
    }

    /// <summary>
    /// Returns false and leaves the node untouched if the item was already damaged. Otherwise it
    /// marks the item and takes it off the near list so it is not hit twice.
    /// </summary>
    private bool AddItemToNode(BaseItem item, DestroyNode node)
    {
        if (_alreadyDamageItems.Contains(item))
            return false;

        node.NodeType = DestroyNodeType.Item;
        node.Item = item;
        _alreadyDamageItems.Add(item);
        if (_itemsForNearDamage.Contains(item))
        {
            _itemsForNearDamage.Remove(item);
        }

        TryToAddBackItem(item, node);
        return true;
    }

    /// <summary>
    /// The callback runs after a 0.2-second wait, and IsDestroying is cleared only after the
    /// callback returns.
    /// </summary>
    private IEnumerator InvokeCallback()
    {
        yield return new WaitForSeconds(0.2f);
        _callback?.Invoke();
        IsDestroying = false;
    }

    /// <summary>
    /// Keeps up to four orthogonal neighbours from the 3x3 window, since corners fail the
    /// same-row-or-column test. For example, at (0,0) only (0,1) and (1,0) remain, because index -1
    /// is off the field.
    /// </summary>
    private List<BaseItem> GetCross(BaseItem item)
    {
        var crossItems = new List<BaseItem>();
        for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
        {
            if (!_fieldRepository.IsCorrectCoord(i))
                continue;

            for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
            {
                if (!_fieldRepository.IsCorrectCoord(j))
                    continue;

                if (i != item.Coords.I && j != item.Coords.J)
                    continue;

                var nearItem = _fieldRepository.Cells[i, j].Item;
                if (nearItem == null || nearItem == item)
                    continue;

                crossItems.Add(nearItem);
            }
        }

        return crossItems;
    }

    /// <summary>
    /// Scans the whole field for items with the same colour that are not hidden and can form
    /// combinations. The source item is included when it qualifies.
    /// </summary>
    private List<BaseItem> GetSameColor(BaseItem item)
    {
        var items = new List<BaseItem>();
        var itemColor = item.GetColorableProperty();
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                if (_fieldRepository.Cells[i, j].Item == null ||
                    _fieldRepository.Cells[i, j].IsUnderHidingBlocker() ||
                    !_fieldRepository.Cells[i, j].Item.CanComposeCombination())
                    continue;

                var colorable = _fieldRepository.Cells[i, j].Item.GetColorableProperty();
                if (colorable.Color == itemColor.Color)
                {
                    items.Add(_fieldRepository.Cells[i, j].Item);
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Keeps up to eight neighbours in the 3x3 window, skipping empty cells, holes and the centre
    /// item.
    /// </summary>
    private List<BaseItem> GetSquare(BaseItem item)
    {
        var squareItems = new List<BaseItem>();
        for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
        {
            if (!_fieldRepository.IsCorrectCoord(i))
                continue;

            for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
            {
                if (!_fieldRepository.IsCorrectCoord(j))
                    continue;

                var nearItem = _fieldRepository.Cells[i, j].Item;
                if (nearItem == null)
                    continue;

                if (_fieldRepository.Cells[i, j].IsAnyHole() ||
                    nearItem == item)
                    continue;

                squareItems.Add(nearItem);
            }
        }

        return squareItems;
    }

    /// <summary>
    /// Scans along the first index from 0 upward. A blocker before the item discards everything
    /// gathered so far, and a blocker after it ends the scan. For example, with the item at 4, a
    /// Wall at 2 and a free Diamond at 6, the result is 3, 5 and 6: 0 and 1 are cleared at the
    /// wall, and the diamond is hit and stops the line.
    /// </summary>
    private List<BaseItem> GetHorizontalLine(BaseItem item)
    {
        var items = new List<BaseItem>();

        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            var cell = _fieldRepository.Cells[i, item.Coords.J];
            var nearItem = cell.Item;
            if (nearItem == null || _fieldRepository.Cells[i, item.Coords.J].IsAnyHole() || nearItem == item)
                continue;

            var itemBlockLineDestroy = IsItemBlockLineDestroy(cell);
            if (itemBlockLineDestroy == BlockDestroyResult.NoBlock)
            {
                items.Add(nearItem);
                continue;
            }

            if (nearItem.Coords.I < item.Coords.I)
            {
                items.Clear();
                if (itemBlockLineDestroy == BlockDestroyResult.BlockAndDamageCurrent)
                {
                    items.Add(nearItem);
                }
            }
            else
            {
                if (itemBlockLineDestroy == BlockDestroyResult.BlockAndDamageCurrent)
                {
                    items.Add(nearItem);
                }

                break;
            }
        }

        return items;
    }

    /// <summary>
    /// Same scan along the second index, with the item's first coordinate held fixed.
    /// </summary>
    private List<BaseItem> GetVerticalLine(BaseItem item)
    {
        var items = new List<BaseItem>();

        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            var cell = _fieldRepository.Cells[item.Coords.I, i];
            var nearItem = _fieldRepository.Cells[item.Coords.I, i].Item;
            if (nearItem == null || _fieldRepository.Cells[item.Coords.I, i].IsAnyHole() || nearItem == item)
                continue;

            var itemBlockLineDestroy = IsItemBlockLineDestroy(cell);
            if (itemBlockLineDestroy == BlockDestroyResult.NoBlock)
            {
                items.Add(nearItem);
                continue;
            }

            if (nearItem.Coords.J < item.Coords.J)
            {
                items.Clear();
                if (itemBlockLineDestroy == BlockDestroyResult.BlockAndDamageCurrent)
                {
                    items.Add(nearItem);
                }
            }
            else
            {
                if (itemBlockLineDestroy == BlockDestroyResult.BlockAndDamageCurrent)
                {
                    items.Add(nearItem);
                }

                break;
            }
        }

        return items;
    }

    /// <summary>
    /// The diamond test runs first, so a diamond under blockers falls through to the blocker tests.
    /// A Skull blocks only when it is the sole blocker.
    /// </summary>
    private BlockDestroyResult IsItemBlockLineDestroy(Cell cell)
    {
        var item = cell.Item;

        if (item.ItemType == ItemType.Diamond && !cell.IsUnderBlockers())
        {
            return BlockDestroyResult.BlockAndDamageCurrent;
        }

        if (cell.Blockers.ContainsKey(ItemType.Wall) ||
            (cell.Blockers.ContainsKey(ItemType.Skull) && cell.Blockers.Count == 1))
        {
            return BlockDestroyResult.Block;
        }

        return BlockDestroyResult.NoBlock;
    }
}
