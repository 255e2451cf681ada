namespace Events
{
    /// <summary>
    /// Published when lives that friends sent have been accepted; Count is the number of senders,
    /// one life each.
    /// </summary>
    public class LivesFromFriendsReceived
    {
        public int Count { get; private set; }

        public LivesFromFriendsReceived(int count)
        {
            Count = count;
        }
    }
}
