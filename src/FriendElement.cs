/*
 * Displays one friend entry: a name label, a checkmark, and an avatar that starts as a dummy
 * picture until the real one loads. SetUser stores the profile's Uid and asks AvatarController to
 * load the picture. The controller's OnAvatarLoaded event reaches every subscriber, so
 * OnAvatarLoaded keeps only data whose Id matches this element's user. If OnEnable runs before
 * injection, its null check skips the subscription, so Initialize calls OnEnable again.
 * _isAvatarSubscribed keeps that second call from subscribing twice.
 */
using UnityEngine;
using Zenject;

public class FriendElement : MonoBehaviour
{
    public tk2dUIItem SelectButton;
    public GameObject DummyAvatar;
    public SpriteRenderer UserAvatar;
    public TextMeshController NameText;
    public GameObject Checked;
    public bool ShowFullName;

    private string _userId;
    private bool _checked;
    private bool _avatarLoaded;

    [SerializeField]
    private tk2dSprite _backSprite;
    [SerializeField]
    private tk2dSprite _frameSprite;
    [SerializeField]
    private GameObject _selectGroup;

    private ISocialController _socialController;
    private AvatarController _avatarController;

    private bool _isAvatarSubscribed;

    [PostInject]
    public void Initialize(ISocialController socialController, AvatarController avatarController)
    {
        _socialController = socialController;
        _avatarController = avatarController;

        OnEnable();
    }

    /// <summary>
    /// A filtered friend cannot be clicked and has its selection visuals hidden.
    /// </summary>
    public void SetFiltered(bool filtered)
    {
        SelectButton.enabled = !filtered;
        _selectGroup.SetActive(!filtered);
    }

    protected void OnEnable()
    {
        if(_avatarController != null && !_isAvatarSubscribed)
        {
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            _isAvatarSubscribed = true;
        }
    }

    protected void OnDisable()
    {
        _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        _isAvatarSubscribed = false;
    }

    public void SetChecked(bool state) {
        _checked = state;
        Checked.SetActive(_checked);
    }

    public bool IsChecked() {
        return _checked;
    }

    public void SetUser(string userId) {
        SetUser(_socialController.GetFriendSocialProfile(userId));
    }

    /// <summary>
    /// A null profile shows the dummy avatar and keeps the previous _userId and name text.
    /// </summary>
    public void SetUser(SocialProfile profile) {
        if (profile == null) {
            UserAvatar.gameObject.SetActive(false);
            DummyAvatar.SetActive(true);
            return;
        }

        _userId = profile.Uid;
        if (NameText != null) {
            NameText.Text = !ShowFullName ? profile.FirstName : profile.Name;
            NameText.Commit();
        }
        // The dummy avatar is shown while the new picture loads, so the previous user's avatar is
        // not left on screen.
        UserAvatar.gameObject.SetActive(false);
        DummyAvatar.SetActive(true);
        if(_avatarController != null && !string.IsNullOrEmpty(profile.PictureUrl))
            _avatarController.LoadAvatar(profile.PictureUrl, _userId, true);
    }

    public string GetUserId() {
        return _userId;
    }

    private void OnAvatarLoaded(LoadedAvatarData data) {
        // Before any profile has been set, every loaded avatar is ignored.
        if(string.IsNullOrEmpty(_userId))
            return;

        if (data != null && data.Texture != null && data.Id == _userId) {
            Rect rect = new Rect(0, 0, data.Texture.width, data.Texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            // The sprite covers the whole texture, with its pivot at the centre.
            UserAvatar.sprite = Sprite.Create(data.Texture, rect, pivot, 1.4f);
            UserAvatar.material.shader = Shader.Find("tk2d/BlendVertexColor");
            UserAvatar.gameObject.SetActive(true);
            DummyAvatar.SetActive(false);

            _avatarLoaded = true;
        }
    }

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    public bool IsActive() {
        return gameObject.activeSelf;
    }
}
