/*
 * Shows the mini top as a plain list. Entries are sorted by descending score and written into
 * _items in that order, then their avatars are requested.
 */
using UnityEngine;
using System;

public class MiniTopStart : MiniTopController 
{
    [SerializeField]
    private MiniTopItem[] _items;

    public override void Init (MiniTopPersonData player, MiniTopPersonData[] others = null)
    {
        base.Init(player, others);

        Array.Sort(_persons);
        RefreshGraphics();
        LoadAvatars();
    }
    
    protected override void RefreshGraphics()
    {
        // Needs at least as many _items as entries, which is three after the base Init.
        for (int i = 0; i < _persons.Length; i++)
        {
            _items[i].Initialize(_persons[i]);
        }
    }

    protected override void OnAvatarLoaded (LoadedAvatarData data)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].OnAvatarLoaded(data);
        }
    }
}
