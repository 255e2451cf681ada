// Stands in for outside libraries that the game only names in using lines (ootii messages, Prime31, Soomla store, TouchScript, the Facebook Android layer).

namespace com.ootii.Messages
{
    /// <summary>Marks the message dispatcher library's namespace.</summary>
    public static class MessagesLibraryMarker
    {
    }
}

namespace Prime31
{
    /// <summary>Marks the Prime31 plugins' namespace.</summary>
    public static class Prime31LibraryMarker
    {
    }
}

namespace Soomla.Store
{
    /// <summary>Marks the Soomla store library's namespace.</summary>
    public static class SoomlaStoreLibraryMarker
    {
    }
}

namespace TouchScript
{
    /// <summary>Marks the TouchScript library's namespace.</summary>
    public static class TouchScriptLibraryMarker
    {
    }
}

namespace TouchScript.Hit
{
    /// <summary>Marks the TouchScript hit-testing namespace.</summary>
    public static class TouchScriptHitLibraryMarker
    {
    }
}

namespace Facebook.Unity.Mobile.Android
{
    /// <summary>Marks the Facebook SDK's Android layer namespace.</summary>
    public static class FacebookAndroidLibraryMarker
    {
    }
}
