/*
 * Extends the active/inactive UI element with a completed state. A completed element shows a
 * completion marker instead of its button. Setting State also pushes the cast value onto the base
 * state, which controls tint and clicks.
 */
using UnityEngine;

public class UIStateCompleteController : UIStateController
{
	[SerializeField]
	protected GameObject Button;
	[SerializeField]
	protected GameObject Completed;

	protected UIElementCompleteState _state;

	/// <summary>
	/// This property is declared new rather than override, so code that holds the object as a
	/// UIStateController sets only the base state, and the button and marker are not swapped.
	/// </summary>
	public new UIElementCompleteState State
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			base.State = (UIElementState)value;
			switch (_state)
			{
				case UIElementCompleteState.Inactive:
					if (Button != null)
					{
						Button.SetActive(true);
					}
					if (Completed != null)
					{
						Completed.SetActive(false);
					}
					break;

				case UIElementCompleteState.Active:
					if (Button != null)
					{
						Button.SetActive(true);
					}
					if (Completed != null)
					{
						Completed.SetActive(false);
					}
					break;

				case UIElementCompleteState.Completed:
					if (Button != null)
					{
						Button.SetActive(false);
					}
					if (Completed != null)
					{
						Completed.SetActive(true);
					}
					break;
			}
		}
	}
}
