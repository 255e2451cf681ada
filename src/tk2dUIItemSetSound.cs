/*
 * Holds a ButtonSound value set on this GameObject.
 */
using UnityEngine;

public class tk2dUIItemSetSound : MonoBehaviour
{
	public ButtonSound Sound;
}
