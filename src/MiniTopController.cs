/*
 * Builds the three entries of a mini top from the player and other persons, and handles avatar
 * loading for them. Subclasses override RefreshGraphics and OnAvatarLoaded to display the entries.
 * Avatar results arrive through the AvatarController event subscribed in OnEnable, which needs
 * Initialize to have injected the controller first.
 */
using UnityEngine;
using Zenject;
using System;

public class MiniTopController : MonoBehaviour {

	protected MiniTopPersonData[] _persons;
    protected AvatarController _avatarController;

	/// <summary>
	/// Entry 0 is a copy of the player. Entries 1 and 2 start as placeholders and are overwritten
	/// by the two highest scores in others.
	/// </summary>
	public virtual void Init (MiniTopPersonData player, MiniTopPersonData[] others = null) {
        _persons = new MiniTopPersonData[3];
        _persons[0] = new MiniTopPersonData();
	    _persons[0].Copy(player);

        if (others != null)
        {
            // Sorts the caller's array in place, by descending Score.
            Array.Sort(others);
        }

        for (int i = 1; i < _persons.Length;i++) {
            _persons[i] = new MiniTopPersonData();
            _persons[i].MakeDummy(i, false);
            if (others != null) {
                int current = i - 1;
                if(current >= 0 && current < others.Length)
                    _persons[i].Copy(others[current]);
            }
        }
    }

    /// <summary>
    /// Avatars are requested only for entries that have a picture URL.
    /// </summary>
    protected void LoadAvatars()
    {
        for (int i = 0; i < _persons.Length; i++)
        {
            if(!String.IsNullOrEmpty(_persons[i].PictureUrl))
                _avatarController.LoadAvatar(_persons[i].PictureUrl, _persons[i].Id, true);
        }
    }

    protected virtual void RefreshGraphics()
    {
    }

    protected virtual void OnAvatarLoaded(LoadedAvatarData data)
    {

    }

    protected virtual void OnEnable()
    {
        _avatarController.OnAvatarLoaded += OnAvatarLoaded;
    }

    protected virtual void OnDisable()
    {
        _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
    }

    [PostInject]
    public void Initialize(AvatarController avatarController)
    {
        _avatarController = avatarController;
    }
}
