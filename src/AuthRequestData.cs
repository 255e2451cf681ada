/*
 * Base data for authenticated server requests: friend ids, default names, credentials and the
 * social network type.
 */
using System.Collections.Generic;

public class AuthRequestData : BaseRequestData
{
    public List<string> Friends;
    public string FirstName;
    public string LastName;
    public string AccessToken;
    public string SecretKey;
    public int sex;
    public SocialNetworkType type;

    public AuthRequestData()
    {
        this.Friends = new List<string>();
        FirstName = "mobile";
        LastName = "mobile";
    }

    /// <summary>
    /// Empty hook. Subclasses add non-generic overloads instead of overriding it, so a call through
    /// an AuthRequestData reference does nothing.
    /// </summary>
    public virtual void PrepareMessage<T>( T message )
        where T : AuthorizedMessage
    {
    }
}
