/*
 * Holds the serialized parts of one reward display, which RewardsPanel reads for layout and sprite
 * changes, and writes the reward count into its label.
 */
using UnityEngine;

public class BaseRewardGroup : MonoBehaviour
{
    [SerializeField]
    protected Transform _countTransformIfUsedFormat;
    [SerializeField]
    protected TextMeshController _count;
    [SerializeField]
    protected Transform _spriteTransform;
    [SerializeField]
    protected tk2dSprite _sprite;

    public Transform CountTransform
    {
        get
        {
            return this._countTransformIfUsedFormat;
        }
    }

    public Transform SpriteTransform
    {
        get
        {
            return this._spriteTransform;
        }
    }

    public tk2dSprite Sprite
    {
        get
        {
            return this._sprite;
        }
    }

    public virtual void SetCount( RewardData data )
    {
        if ( data == null )
        {
            return;
        }
        // TreeToyID is skipped because its Count holds a decor kind, not an amount. The label
        // shows only for counts above one, so a count of 1 hides it and 5 shows it.
        if ( data.RewardType != RewardType.TreeToyID &&
             this._count != null )
        {
            this._count.SetText( data.Count );
            this._count.gameObject.SetActive( data.Count > 1 );
        }
    }
}
