/*
 * Pairs a request payload with the callback that receives its response text.
 */
using System;

public class ManagedRequestData
{
    public RequestObjectData Request;
    public Action<string> Callback;

    public ManagedRequestData()
    {
        Request = new RequestObjectData();
    }
}
