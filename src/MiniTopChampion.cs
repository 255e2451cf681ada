/*
 * Shows the top three as a podium. After the base Init builds the three entries, they are sorted
 * by descending score and placed into columns, then their avatars are requested.
 */
using UnityEngine;
using Network.Social.Face_book;
using System;

public class MiniTopChampion : MiniTopController 
{

#region Inspector
    [SerializeField]
	private BaseMiniTopItem[] _columns;
#endregion

    public override void Init (MiniTopPersonData player, MiniTopPersonData[] others = null)
    {
        Debug.Log("init-called");
        base.Init(player, others);

        Array.Sort(_persons);
        RefreshGraphics();
        LoadAvatars();
    }
    
	protected override void RefreshGraphics()
	{
	    // The highest score goes to the middle column, the second to column 0 and the third to
	    // column 2.
	    _columns[1].Initialize(_persons[0]);
	    if (_persons.Length > 1)
	    {
	        _columns[0].Initialize(_persons[1]);
	    }
	    if (_persons.Length > 2)
	    {
	        _columns[2].Initialize(_persons[2]);
	    }
	}

    /// <summary>
    /// Each loaded avatar is forwarded to all columns, whichever person it belongs to.
    /// </summary>
    protected override void OnAvatarLoaded (LoadedAvatarData data)
	{
	    for (int i = 0; i < _columns.Length; i++)
	    {
	        _columns[i].OnAvatarLoaded(data);
	    }
	}
}
