/*
 * Root of the request-data types. It holds an id and maps a social network type to its short
 * server key.
 */
using System.Security.Cryptography;

public class BaseRequestData
{
    public string Id;

    public BaseRequestData()
    {
    }

    protected string GetNetworkKey( SocialNetworkType type )
    {
        switch (type)
        {
            case SocialNetworkType.FB:
                return "fb";
            case SocialNetworkType.OK:
                return "ok";
            case SocialNetworkType.VK:
                return "vk";
        }

        // Any network type not listed falls back to the FB key.
        return "fb";
    }
}
