/*
 * Spins its object around the Z axis by Speed degrees per second.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
	public float Speed;
	private Transform _trans;

	void Start()
	{
		_trans = transform;
	}	

	void Update () {
		_trans.Rotate(0f, 0f, Time.deltaTime * Speed);
	}
}
