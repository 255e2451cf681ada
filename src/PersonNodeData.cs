/*
 * Describes a person for display; MakeDummy sets the placeholder frame sprite and ignores its
 * arguments.
 */
using UnityEngine;

public class PersonNodeData
{
	public string Name;

	public string PictureUrl;

	public string SpriteName;

	public string Id;

	public virtual void MakeDummy(int index, bool player)
	{
		SpriteName = "Frame_back";
	}
}
