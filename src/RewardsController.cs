/*
 * Keeps a persisted reward queue and shows the rewards one at a time. AddRewardToQueue appends a
 * reward and writes the data at once. A coroutine, started in Initialize, takes the head of the
 * queue, persists its removal, and waits until RewardsPanel reports the display finished before it
 * takes the next one.
 */
using Zenject;
using System.Collections;
using UnityEngine;

public class RewardsController : IRewardsController, IInitializable
{
    private readonly RewardsPanel _rewardsPanel;
    private readonly PlayerPrefsDataHolder<RewardsData> _dataHolder;

    public RewardsController( RewardsPanel rewardsPanel, PlayerPrefsDataHolder<RewardsData> dataHolder )
    {
        this._rewardsPanel = rewardsPanel;
        this._dataHolder = dataHolder;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.Rewards.OnPurchaseSuccededEventHandler>();
        CoroutineExtensions.Execute( RewardsQueueCoroutine() );
    }

    public void AddRewardToQueue( RewardType rewardType, int count )
    {
        this._dataHolder.Data.RewardsQueue.Add( new RewardData( rewardType, count ) );

        this._dataHolder.WriteData();
    }

    private IEnumerator RewardsQueueCoroutine()
    {
        while ( true )
        {
            // An empty queue is checked again every 0.2 seconds.
            if ( this._dataHolder.Data.RewardsQueue.Count == 0 )
            {
                yield return new WaitForSeconds( 0.2f );
                continue;
            }
            var rewardData = this._dataHolder.Data.RewardsQueue[0];
            this._dataHolder.Data.RewardsQueue.RemoveAt( 0 );
            this._dataHolder.WriteData();
            // The panel's callback flips this flag, and the loop checks it each frame, so each
            // reward holds the queue for the panel's roughly 3-second show.
            bool isPanelVisible = true;
            this._rewardsPanel.Show ( rewardData,
                                      () =>
                                      {
                                          isPanelVisible = false;
                                      } );
            while (isPanelVisible)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
