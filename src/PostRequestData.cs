/*
 * Fills a post message: the request type chooses the event name, LivesGift also replaces the
 * method, and the friends list becomes the params.
 */
using UnityEngine;

public class PostRequestData : AuthRequestData
{
    public PostMessageType requestType;
	
    public PostRequestData()
    {
    }

    public void PrepareMessage( PostServerMessage message)
    {
        Debug.Log("PostRequestData: PrepareMessage: " + this.requestType);
        // Other request types leave both the name and the method as the message already had them.
        switch ( requestType )
        {
            case PostMessageType.Lives:
                message.@params.name = "get_life";
                break;
            case PostMessageType.LivesGift:
                message.@params.name = "life_gift";
                message.method = "user_events/gift_life_friends_today";
                break;
        }
        message.@params.@params = this.Friends;
    }
}
