/// <summary>
/// A target URL plus an optional body; a null body means GET.
/// </summary>
public class RequestObjectData
{
    public string url;
    public byte[] postData;
}
