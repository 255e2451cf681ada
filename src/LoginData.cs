/*
 * Holds login inputs: which network to use, plus a serializable record of one network's app keys
 * and permissions.
 */
using System;
using UnityEngine.Advertisements;

public class LoginOptions
{
	public SocialNetworkType SocialNetwork;
}

[Serializable]
public class SocialNetworkAppData
{
	public SocialNetworkType Type;
	public string AppId;
	public string AppKey;
	public string PublicKey;
	public string LoginPermissions;

}
