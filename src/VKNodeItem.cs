/*
 * Shows one social-network friend as an invite row: Init fills the name and invite button state,
 * requests the friend's avatar and shows a placeholder until AvatarController reports a texture
 * for this item's ID. Subscription to the avatar event follows enable and disable, guarded by
 * _isSubscribed so the handler is attached once.
 */
using Assets.Scripts.UI.Windows.TreeWindow;
using System;
using UnityEngine;
using Windows;
using Zenject;

public class VKNodeItem : MonoBehaviour
{
    public string ID { get; private set; }
    public TextMeshController Name;
    public Renderer Photo;
    public GameObject Dummy;
    public GameObject Button;
    public GameObject DisabledButton;
    public Action<VKNodeItem> InviteCallback;

    
    private AvatarController _avatarController;
    private bool _isSubscribed = false;
    private bool IsActive = true;

    public void Init(SocialProfile profile, AvatarController avatarController, bool isInvited)
    {
        Photo.gameObject.SetActive(false);
        Dummy.SetActive(true);
        _avatarController = avatarController;
        // Called by hand because Unity's OnEnable may have run while _avatarController was still
        // null and therefore skipped subscribing.
        OnEnable();
        ID = profile.Uid;
        // ID is assigned before the load request, so the reply's Id can be matched against it.
        _avatarController.LoadAvatar(profile.PictureUrl, profile.Uid, false);

        // First and last name each pass through CutToFriendNameFormat(10) and go on separate
        // lines.
        Name.SetText(profile.FirstName.CutToFriendNameFormat(10) + "\n" + profile.LastName.CutToFriendNameFormat(10));

        SetButtonActive(!isInvited);
    }

    public void SetButtonActive(bool value)
    {
        Button.SetActive(value);
        DisabledButton.SetActive(!value);
    }

    private void OnEnable()
    {
        if (_avatarController != null && !_isSubscribed)
        {
            _isSubscribed = true;
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
        }
    }

    private void OnDisable()
    {
        if (_avatarController != null && _isSubscribed)
        {
            _isSubscribed = false;
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        }
    }

    private void OnAvatarLoaded(LoadedAvatarData avatarData)
    {
        // Replies for another ID or without a texture are ignored, so the placeholder stays
        // visible.
        if (avatarData.Texture != null && this.ID == avatarData.Id)
        {

            Dummy.SetActive(false);
            Photo.gameObject.SetActive(true);
            Photo.material.mainTexture = avatarData.Texture;
            Photo.material.shader = Shader.Find("tk2d/BlendVertexColor");
        }
    }

    void ButtonClick()
    {
        // Requires InviteCallback to be set; afterwards only the disabled button shows for this
        // row.
        InviteCallback(this);
        SetButtonActive(false);
    }
}
