/*
 * Caches the sibling BaseItem in Initialize, which must precede Move; Move records the final entry
 * of Positions as the item's Coords.
 */
using DG.Tweening;
using Events;
using UnityEngine;

public abstract class BaseMoveComponent : MonoBehaviour, IMoveComponent
{
    protected BaseItem _item;

    public virtual void Move(MoveInfo moveInfo)
    {
        _item.Coords = moveInfo.Positions[moveInfo.Positions.Count - 1];
    }
    
    public virtual void Initialize()
    {
        _item = GetComponent<BaseItem>();
    }
}
