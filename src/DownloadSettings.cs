/// <summary>
/// Shared download limits; the timeout matches the 30 s of server requests.
/// </summary>
public static class DownloadSettings
{
    public const float TIMEOUT_IN_SECONDS = 30;
}
