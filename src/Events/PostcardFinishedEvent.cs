namespace Events
{
    /// <summary>
    /// Carries the outcome of a postcard post and the post that was sent.
    /// </summary>
    public class PostcardFinishedEvent
    {
        public bool IsSuccess { get; private set; }
        public PostWallData PostWallData { get; private set; }

        public PostcardFinishedEvent(bool isSuccess, PostWallData postWallData)
        {
            IsSuccess = isSuccess;
            PostWallData = postWallData;
        }
    }
}
