/*
 * Scales a background sprite once at Start by how far the camera aspect lies from 2:3.
 */
using UnityEngine;

public class bgResizer : MonoBehaviour {
	[SerializeField]private tk2dSprite sprite;
	[SerializeField]private Camera cam;
	[SerializeField]private const float middleaspect = 0.6666667f;
	[SerializeField] private float aspect;
	// Use this for initialization
	private void Start ()
	{
		if(sprite!=null && cam!=null)
		{
			// The ratio is always at least 1. An aspect of 0.5 gives 1.333, and an aspect of 1
			// gives 1.5.
			aspect = cam.aspect <= middleaspect ? middleaspect / cam.aspect : cam.aspect/middleaspect ;
		  	sprite.scale = Vector3.one * aspect; 
		}
	}
}
