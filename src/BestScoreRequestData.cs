/*
 * Copies the level, the season and the network key into a best-score message; through
 * GetNetworkKey, an unlisted network type gives the FB key.
 */
using UnityEngine;

public class BestScoreRequestData : AuthRequestData
{
    public int season;
    public int level;

    public BestScoreRequestData()
    {
    }

    public void PrepareMessage(BestScoreMessage message)
    {
        message.@params.level = this.level;
        message.@params.season = this.season;
        message.@params.type = this.GetNetworkKey(this.type);
    }
}
