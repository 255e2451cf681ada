/*
 * Scene component exposing a flag that says whether lives can be requested.
 */
using UnityEngine;

public class SocialView : MonoBehaviour
{
	public bool IsLivesRequestAvaliable = true;
}
