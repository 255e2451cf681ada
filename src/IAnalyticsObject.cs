using System.Collections.Generic;

/// <summary>
/// An analytics record that workers can read as key/value pairs or as one JSON string.
/// </summary>
public interface IAnalyticsObject
{
    Dictionary<string, object> ToDictionary();
    string ToJsonString();
}
