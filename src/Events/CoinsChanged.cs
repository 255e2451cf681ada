namespace Events
{
    /// <summary>
    /// Carries the new coin count.
    /// </summary>
    public class CoinsChanged
    {
        public int Count { get; private set; }

        public CoinsChanged(int count)
        {
            Count = count;
        }
    }
}
