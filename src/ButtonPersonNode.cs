/*
 * Raises OnFriendButtonPressed with the node's data when its tk2d button is clicked, and listens
 * only while the component is enabled.
 */
using System;

using UnityEngine;

public class ButtonPersonNode : BasePersonNode
{
	public event Action<PersonNodeData> OnFriendButtonPressed;

	[SerializeField]
	private tk2dUIItem _button;

	private void OnEnable()
	{
		_button.OnClickUIItem += _button_OnClickUIItem;
	}

	private void OnDisable()
	{
		_button.OnClickUIItem -= _button_OnClickUIItem;
	}

	void _button_OnClickUIItem(tk2dUIItem obj)
	{
		if (OnFriendButtonPressed != null)
		{
			OnFriendButtonPressed(_data);
		}
	}
}
