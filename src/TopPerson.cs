/*
 * Shows one ranked person: an avatar or a placeholder, and in the level-start/win mode also the
 * score, place number, top-three marker, name and player-or-friend styling. Zenject's PostInject
 * method supplies the avatar and social controllers, which Initialize(index, data) then uses.
 * Avatar loads finish through a shared event that every slot hears, so each slot checks the id and
 * unsubscribes after its own image arrives or when it is disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Zenject;

public class TopPerson : MonoBehaviour
{
    /// <summary>
    /// Longer names are cut to this many characters plus "...", so "ABCDEFGHIJKL" becomes
    /// "ABCDEFGHI...".
    /// </summary>
    const int MAX_NAME_LENGTH = 9;

    [SerializeField]
    TopPersonMode _mode;

    [SerializeField]
    Renderer _photo;

    [SerializeField]
    tk2dSprite _dummy;

    [SerializeField]
    TextMeshController _score;

    [SerializeField]
    TextMeshController _place;
    [SerializeField]
    TextMesh _placeTextMesh;
    [SerializeField]
    GameObject _placeGroup;

    [SerializeField]
    TextMeshController _name;
    [SerializeField]
    tk2dSprite _placeSprite;
    [SerializeField]
    tk2dSprite _frameSprite;
    [SerializeField]
    List<SlotGraphicsData> _graphicsData = new List<SlotGraphicsData>();

    AvatarController _avatarController;
    ISocialController _socialController;

    TopPersonData _topPersonData;
    int _index;

    public int Index
    {
        get
        {
            return _index;
        }
    }

    public void Initialize(int index, TopPersonData data)
    {
        _index = index;

        _topPersonData = data;
        _avatarController.OnAvatarLoaded += OnAvatarLoaded;

        // The placeholder is used when not logged in, when offline, when there is no picture URL,
        // or for a URL containing ".gif".
        bool haveToHideAvatar = !_socialController.IsLogined() || Application.internetReachability == NetworkReachability.NotReachable ||
            string.IsNullOrEmpty(data.PictureUrl) || data.PictureUrl.Contains(".gif");

        _photo.gameObject.SetActive(!haveToHideAvatar);
        _dummy.gameObject.SetActive(haveToHideAvatar);

        if (haveToHideAvatar)
        {
            // Random.Range with ints excludes the upper bound, so this picks "ava_1" or "ava_2".
            string dummyName = "ava_" + UnityEngine.Random.Range(1, 3);
            _dummy.SetSprite(dummyName);
        }
        else if (!string.IsNullOrEmpty(data.PictureUrl))
        {
            _avatarController.LoadAvatar(data.PictureUrl, data.Id, true);
            _photo.material.shader = Shader.Find("tk2d/BlendVertexColor");
        }

        if (_mode == TopPersonMode.FromLevelStartAndWinWindows)
        {
            _score.SetText(data.Score.ToString());

            if (_placeGroup != null)
            {
                // index is zero-based, so the marker group shows for places 1 to 3.
                _placeGroup.SetActive(index < 3);
            }

            bool isPlayer = data.PersonType == TopPersonType.Player;
            // Needs one graphics entry for the player and one for friends; the first match wins.
            SlotGraphicsData graphicsData = _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);

            _place.SetText((index + 1).ToString());
            _placeTextMesh.color = graphicsData.PositionTextColor;

            if (!string.IsNullOrEmpty(data.Name))
            {
                string name = data.Name.Length <= MAX_NAME_LENGTH ? data.Name : data.Name.Remove(MAX_NAME_LENGTH) + "...";
                _name.SetText(name);
            }
            else
            {
                _name.SetText(string.Empty);
            }

            _placeSprite.SetSprite(graphicsData.PositionBackSpriteName);
            _frameSprite.SetSprite(graphicsData.FrameSpriteName);
        }
    }

    [PostInject]
    public void Initialize(AvatarController avatarController, ISocialController socialController)
    {
        _avatarController = avatarController;
        _socialController = socialController;
    }

    #region Graphics

    private SlotGraphicsData GetGraphicsData(bool isPlayer)
    {
        return _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
    }

    #endregion

    #region Events

    private void OnAvatarLoaded(LoadedAvatarData avatarData)
    {
        // Loads for other slots' ids are ignored, and Unity's null check also skips a renderer
        // that has been destroyed.
        if (avatarData.Id != _topPersonData.Id) return;
        if (_photo == null) return;

        _photo.enabled = true;
        _photo.material.mainTexture = avatarData.Texture;

        _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
    }

    #endregion

    private void OnDisable()
    {
        // Drops the subscription so a disabled slot no longer receives loads; the next Initialize
        // subscribes again.
        _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
    }

    [Serializable]
    private class SlotGraphicsData
    {
        public bool IsPlayer;
        public string FrameSpriteName;
        public Color PositionTextColor;
        public string PositionBackSpriteName;
    }
}
