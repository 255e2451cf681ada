/*
 * Bundles a reward kind, its count and an optional close callback that RewardWindow reads when it
 * opens and closes.
 */
using System;

using Windows;

public class RewardWindowParams : BaseWindowParams
{
    public RewardType RewardType;
    public int Count;
    public Action OnClosedCallback;

    public RewardWindowParams(RewardType rewardType, int count, Action onClosedCallback ) 
    {
        RewardType = rewardType;
        Count = count;
        OnClosedCallback = onClosedCallback;
    }
}
