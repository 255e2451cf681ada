/*
 * Each frame, in both edit and play mode, shifts this object along X. The shift moves the merged
 * bounds centre of the listed renderers onto the parent renderer's centre.
 */
using System.Collections.Generic;

using UnityEngine;

[ExecuteInEditMode]
public class AlignmentObject: MonoBehaviour 
{
	[SerializeField]
	private Renderer _parentRenderer;

	private Transform _transform;

	[SerializeField]
	List<Renderer> _renderers = new List<Renderer>();

	[ContextMenu("Align")]
	public void Align()
	{
		if (_transform == null)
		{
			_transform = GetComponent<Transform>();
		}

		Bounds bounds = new Bounds();

		foreach (Renderer r in _renderers)
		{
			// Zero extents mark the still-empty Bounds, so the first renderer seeds it.
			// Encapsulating from the default would pull in the origin.
			if (bounds.extents == Vector3.zero)
			{
				bounds = r.bounds;
			}
			else
			{
				bounds.Encapsulate(r.bounds);
			}
		}

		Vector3 offset = _parentRenderer.bounds.center - bounds.center;
		// Only X changes, and the world-space offset is added to the local position.
		_transform.localPosition = _transform.localPosition.AddX(offset.x);
	}

	void Update()
	{
		Align();
	}
}
