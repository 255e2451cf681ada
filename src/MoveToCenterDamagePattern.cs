using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameEvents = Events.GameEvents;
using UnityEngine;

/// <summary>
/// Slides plain matched items into the centre item, waits for every slide to end, then damages all
/// nodes together.
/// </summary>
public class MoveToCenterDamagePattern : BaseDamagePattern
{
    private readonly FieldRepository _fieldRepository;
    private MoveToCenterDamagePatternParams _params;
    private int _countOfMovingItems = 0;

    public MoveToCenterDamagePattern(FieldRepository fieldRepository)
    {
        _fieldRepository = fieldRepository;
    }

    public override IEnumerator DealDamage(BaseDamagePatternParams @params)
    {
        _params = @params as MoveToCenterDamagePatternParams;
        // Resets the counter because the instance could otherwise keep a count left over from an
        // earlier run.
        _countOfMovingItems = 0;

        // A null centre or any special, blocked or grouped item skips the slide, so the nodes are
        // damaged at once.
        bool needMove = !ContainsNotSimpleOrLockedItems(_params.Nodes) && _params.Center != null;
        if (needMove)
        {
            StartMovingItemsToCenter(_params.Nodes, _params.Center);
        }

        // Each finished slide decrements the counter; if one callback never fires, this loop never
        // ends.
        while (_countOfMovingItems != 0)
        {
            yield return new WaitForEndOfFrame();
        }

        // Damage follows the slides so items vanish only after reaching the centre.
        _params.Nodes.ForEach(c => EventPublisher.Publish(new GameEvents.DealDamageToNode(c)));
    }

    /// <summary>
    /// Do items can be moved into center or not?
    /// For example we have 5 6 7 5 combination and one is 8 level - all should explode at the same time
    /// So we should not move them
    /// Another situation is if there is item, which is already involved in another combination
    /// </summary>
    private bool ContainsNotSimpleOrLockedItems(List<DestroyNode> nodes)
    {
        foreach (DestroyNode item in nodes)
        {
            // if node contains another group we should not move items in center
            if (item.Group != null)
            {
                return true;
            }

            if (ContainsNotSimpleOrLockedItems(item.Item))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True if this item must not slide: it sits under a blocker, is colorable but not part of the
    /// combination, or has a super type.
    /// </summary>
    private bool ContainsNotSimpleOrLockedItems(BaseItem item)
    {
        // Is item not under underground or pilotine ?
        if (_fieldRepository.GetCell(item.Coords).IsUnderBlockers())
        {
            return true;
        }
        
        // Is item not involved in combination?
       IColorable colorable = item.GetColorableProperty();
        if (colorable != null && !colorable.InvolvedInCombination)
        {
            return true;
        }

        // Is item not superItem ?
        ISuperable superable = item.GetSuperableProperty();
        if (superable != null && superable.SuperType != SuperType.Simple)
        {
            return true;
        }

        return false;
    }

    private void StartMovingItemsToCenter(List<DestroyNode> nodes, BaseItem center)
    {
        foreach (DestroyNode destroyNode in nodes)
        {
            // Incremented before the move starts so a callback fired at once cannot push the count
            // below zero.
            _countOfMovingItems++;
            destroyNode.Item.MoveItemToCenterOfCombination(center.Coords, OnItemMoveFinished);
            destroyNode.Item.SetDamageSource(DamageSource.PartOfAnimatedCombination);
        }
    }

    private void OnItemMoveFinished()
    {
        _countOfMovingItems--;
    }
}
