/*
 * Displays one reward. Show hides every reward group, turns on the group for the reward type, sets
 * its count and sprite, and lays out the sprite and count with the formatter. It then starts a
 * coroutine that slides the panel in, holds it, slides it out, deactivates the object and calls
 * the callback. The map from type to group is built from the serialized list on first use.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using System;
using Tree;

public class RewardsPanel : MonoBehaviour
{
    [Inject]
    private readonly TreeDecorDataView _treeDecorDataView;
    [Inject]
    private readonly IScenesController _scenesController;
    [Inject]
    private readonly IAnalyticsController _analyticsController;

    [SerializeField]
    private List<RewardGroupWrap> _rewardGroupsList;
    Dictionary<RewardType, BaseRewardGroup> __rewardGroupsDic;
    System.Action _callback;
    private bool _showCalled;
    [SerializeField]
    private Transform _transform;

    private static Vector3 _hideStatePosition = new Vector3( 0f, 80f, -950f );
    private static Vector3 _showStatePosition = new Vector3( 0f, -70f, -950f );
    [SerializeField]
    private AdvancedFormatter _formatter;

    /// <summary>
    /// Each RewardType may appear only once in the serialized list, because Dictionary.Add throws
    /// on a duplicate key.
    /// </summary>
    private Dictionary<RewardType, BaseRewardGroup> RewardGroups
    {
        get
        {
            if ( this.__rewardGroupsDic == null )
            {
                this.__rewardGroupsDic = new Dictionary<RewardType, BaseRewardGroup>();
                foreach ( var rewardGroupWrap in this._rewardGroupsList )
                {
                    this.__rewardGroupsDic.Add( rewardGroupWrap.Reward, rewardGroupWrap.Group );
                }
            }
            return this.__rewardGroupsDic;
        }
    }

    public void Show( RewardData @params, System.Action callback )
    {
        this._showCalled = true;
        this.gameObject.SetActive( true );
        this._callback = callback;

        foreach ( var item in RewardGroups )
        {
            if ( item.Value != null )
            {
                item.Value.gameObject.SetActive( false );
            }
            else
            {
                Debug.LogException( new System.Exception( item.Key + "Group is missing" ) );
            }
        }

        // Every reward type that is shown needs an entry in the list, because the indexer throws
        // for a missing key.
        var group = RewardGroups[@params.RewardType];
        group.SetCount( @params );
        switch ( @params.RewardType )
        {
            case RewardType.Coins:
                // Counts up to 1000 use the Coins sprite and larger ones use Coins2, so 1000 gives
                // Coins and 1500 gives Coins2.
                group.Sprite.SetSprite( "Coins" + ( @params.Count <= 1000 ? string.Empty : "2" ) );
                break;
            case RewardType.BonusWind:
            case RewardType.BonusSnowball:
            case RewardType.BonusLightning:
            case RewardType.BonusesAll:
                // Bonus sprites are named exactly like their enum members.
                group.Sprite.SetSprite( @params.RewardType.ToString() );
                break;
            case RewardType.TreeToyID:
                // For TreeToyID the Count field carries a TreeDecorKind, whose icon comes from the
                // decor data.
                group.Sprite.SetSprite( this._treeDecorDataView.GetData( (TreeDecorKind)@params.Count ).IconSprite );
                break;
        }

        this._formatter.TextsAndSprites = new List<Transform> { group.SpriteTransform };
        if ( group.CountTransform != null )
        {
            this._formatter.TextsAndSprites.Add( group.CountTransform );
        }
        this._formatter.FormatText( true );

        group.gameObject.SetActive( true );
        StartCoroutine( ShowCoroutine() );
    } 

    void Start()
    {
        // Show can run before Start on first activation. The flag keeps Start from hiding a panel
        // that is already showing.
        if ( !this._showCalled )
        {
            this.gameObject.SetActive( false );
        }
    }

    private IEnumerator ShowCoroutine()
    {
        SoundController.Play(SoundType.reward_show);
        this._transform.DOLocalMove(_showStatePosition, 0.5f).SetEase(Ease.OutSine);
        // The 2.5-second wait starts together with the half-second slide-in, so the panel rests
        // about 2 seconds before the half-second slide-out. The whole show lasts about 3 seconds.
        yield return new WaitForSeconds( 2.5f );
        SoundController.Play(SoundType.reward_hide);
        this._transform.DOLocalMove(_hideStatePosition, 0.5f).SetEase(Ease.InSine);
        yield return new WaitForSeconds( 0.5f );

        this.gameObject.SetActive( false );
        if ( this._callback != null)
        {
            this._callback();
        }
    }

    [Serializable]
    private class RewardGroupWrap
    {
        public RewardType Reward;
        public BaseRewardGroup Group;
    }
}
