using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene list of the social networks' app credentials; a network not listed here cannot be used.
/// </summary>
public class IntegrationView : MonoBehaviour
{
	public List<SocialNetworkAppData> Apps;
}
