/*
 * A labelled button that raises OnButtonPressed with its window type on click. Initalize sets the
 * type and label, and the click handler is attached only while the component is enabled.
 */
using System;
using Zenject;
using UnityEngine;

public class WindowsTestButton : MonoBehaviour 
{
	[SerializeField] private tk2dUIItem _mainButton;
	[SerializeField] private TextMeshController _buttonTextMesh;

	private WindowType _type;
	public event Action<WindowType> OnButtonPressed;

	public void Initalize(WindowType type, string windowName)
	{
		_type = type;
		_buttonTextMesh.Text = windowName;
		_buttonTextMesh.Commit();
	}

	private void OnEnable()
	{
		// Paired with OnDisable so the tk2d item holds this handler at most once.
		_mainButton.OnClickUIItem += OnButtonClick;
	}

	private void OnDisable()
	{
		_mainButton.OnClickUIItem -= OnButtonClick;
	}

	private void OnButtonClick(tk2dUIItem obj)
	{
		if (OnButtonPressed != null)
		{
			OnButtonPressed(_type);
		}
	}
}
