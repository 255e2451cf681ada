/*
 * Shows a person either as a placeholder sprite or, once a matching avatar texture arrives, as a
 * textured renderer. Initialize records the person's id and, when the data has no picture URL,
 * switches to the placeholder. OnAvatarLoaded later swaps in the texture only if the loaded
 * avatar's id equals the stored id. An empty or missing id makes every loaded avatar be ignored.
 */
using UnityEngine;

public class BasePersonNode : MonoBehaviour
{
	[SerializeField]
	protected Renderer _realAvatarRenderer;

	[SerializeField]
	protected tk2dBaseSprite _dummy;

	protected string _personId;

	protected PersonNodeData _data;

	public virtual void OnAvatarLoaded(LoadedAvatarData data)
	{
		if (data != null && !string.IsNullOrEmpty(_personId))
		{
			if (data.Id == _personId)
			{
				_realAvatarRenderer.enabled = true;
				_realAvatarRenderer.material.mainTexture = data.Texture;

				_dummy.gameObject.SetActive(false);
			}
		}
	}

	public virtual void Initialize(PersonNodeData data)
	{
		if (data != null)
		{
			if (string.IsNullOrEmpty(data.PictureUrl))
			{
				_dummy.SetSprite(data.SpriteName);
				_dummy.gameObject.SetActive(true);
				_realAvatarRenderer.GetComponent<Renderer>().enabled = false;
			}

			_personId = data.Id;
		}

		_data = data;
	}

	public PersonNodeData GetData()
	{
		return _data;
	}
}
