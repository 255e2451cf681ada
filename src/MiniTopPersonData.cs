/*
 * Mini top person with a score. It sorts by descending Score and can be filled with placeholder
 * data, copied from another entry or built from a FriendProgress.
 */
using UnityEngine;
using System;

public class MiniTopPersonData : PersonNodeData, IComparable
{
    public int Score;

    /// <summary>
    /// Returns the other score minus this one. This at 3000 against 6000 gives a positive 3000, so
    /// Array.Sort puts the higher score first. Any other type compares as equal.
    /// </summary>
    public int CompareTo(object obj)
    {
        if(obj is MiniTopPersonData)
        {
            return (obj as MiniTopPersonData).Score - Score;
        }

        return 0;
    }

	/// <summary>
	/// Placeholder score by index: 0 gets 3000, 1 gets 6000, 2 gets 6300, and any other index gets
	/// 3000.
	/// </summary>
	public override void MakeDummy (int index, bool player) {
        base.MakeDummy(index, player);
		switch (index) {
            case 0:
                Score = 3000;
                break;
            case 1:
                Score = 6000;
                break;
            case 2:
                Score = 6300;
                break;
            default:
                Score = 3000;
                break;
        }
	}

    public void Copy(MiniTopPersonData input)
    {
        Name = input.Name;
        Score = input.Score;
        PictureUrl = input.PictureUrl;
        Id = input.Id;
        SpriteName = input.SpriteName;
    }

    public void InitWithFriendProgress(FriendProgress progress)
    {
        Name = progress.profile.Name;
        Score = progress.Score;
        PictureUrl = progress.profile.PictureUrl;
        Id = progress.profile.Uid;
    }
}
