using UnityEngine;

/// <summary>
/// Destroys its object pause seconds after it starts.
/// </summary>
public class DestroyAfterPause : MonoBehaviour
{	
	public float pause;
	
	// Use this for initialization
	void Start ()
	{
		Destroy (gameObject, pause);
	}
}
