/*
 * Fills an accept message from this request data. IsRequest chooses the request or the response
 * method, Category chooses the category string, and the inherited Friends list is passed along.
 */
using Data;
using UnityEngine;

public class AcceptRequestData : AuthRequestData
{
    public bool IsRequest;
    public PostMessageType Category;

    public AcceptRequestData()
    {
    }

    public void PrepareMessage(AcceptServerMessage message)
    {
        if (this.IsRequest)
        {
            message.method = "user_events/request_accept";
        }
        else
        {
            message.method = "user_events/response_accept";
        }

        // Only Lives and LivesGift set a category; any other value leaves whatever the message
        // already held.
        switch (Category)
        {
            case PostMessageType.Lives:
                message.@params.category = "get_life";
                break;
            case PostMessageType.LivesGift:
                message.@params.category = "life_gift";
                break;
        }
        message.@params.friends = this.Friends;
    }
}
