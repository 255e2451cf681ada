/*
 * Shows a paged, searchable, multi-select list of social friends on a fixed pool of FriendElement
 * views. InitImpl loads profiles for FriendsType from the social controller, drops entries with
 * empty names and can shuffle them into _friendsList. FindFriends narrows that list into _friends
 * and resets _selected, a bool array parallel to _friends. It then lays out the pool with
 * SetElementsCount, and RefreshList binds profiles from _elementsOffset onward to the visible
 * elements. Uids in _filter cannot be selected and do not count toward the total. Initialize must
 * inject the controller before InitImpl runs, because LoadFriendsList uses it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Network.Social.Face_book;
using System.Linq;
using Zenject;
using Facebook.Unity;

public class FriendsList : MonoBehaviour {

    /// <summary>
    /// Delay in seconds, accumulated from Time.deltaTime, before the input text is first polled.
    /// </summary>
    public float SearchUpdateDelay = 0.5F;
    public float ElementOffset = 128.0F;
    public int ElementsPerPage = 6;
    public int ElementsPerRow = 6;

    private ISocialController _socialController;
    
    public FriendsListType FriendsType;
    public tk2dUIItem SelectAll;
    public GameObject SelectedAllIcon;
    public TextMeshController SelectedCountText;
    public tk2dUIItem PrevButton;
    public tk2dUIItem NextButton;
    public InputField InputField;
    public GameObject NotFoundText;
    public bool RandomizeFriendsList = false;
    public bool ChangeElementsPosition = false;
    public Vector3 StartPosition;
    public List<FriendElement> Elements;
    private int _elementsCount = 0;
    private int _elementsOffset = 0;
    private int _pagesCount = 0;
    private int _currentPage = 0;
    private Vector2 _startPosition = Vector2.zero;
    /// <summary>
    /// The current search result. Indexes into _selected refer to this list, so rebuilding it
    /// discards the selection.
    /// </summary>
    private List<SocialProfile> _friends;
    private List<SocialProfile> _friendsList = new List<SocialProfile>();
    private bool[] _selected;
    private bool _selectedAll = false;
    public event Action OnSelectedChange;
    private float _timer = 0.0F;
    private string _lastFindText;
    /// <summary>
    /// Uids shown as filtered; SetSelectAll leaves their selection unchanged.
    /// </summary>
    private List<string> _filter = new List<string>();
    [SerializeField]
    private bool _initManually;

    private void Start()
    {
        // With _initManually set, a caller must call Init to load the list.
        if(!_initManually)
            InitImpl();
    }

    [PostInject]
    public void Initialize(ISocialController socialController)
    {
        _socialController = socialController;
    }

    public void Init (FriendsListType type) 
    {
        FriendsType = type;
        InitImpl();
    }

    private void InitImpl()
    {
        _selectedAll = false;
        _lastFindText = string.Empty;
        InputField.text = _lastFindText;
        _timer = 0.0F;
        _startPosition = Vector2.zero;
        // A fresh SubmitEvent replaces the old one, so repeated inits do not stack listeners.
        InputField.onEndEdit = new InputField.SubmitEvent();
        InputField.onEndEdit.AddListener(OnFindFriends);
        SelectedAllIcon.gameObject.SetActive(false);
        NotFoundText.SetActive(false);

        LoadFriendsList();
        SetElementsCount(0);
        // The empty search shows everyone and, through FindFriends, selects all non-filtered
        // friends.
        FindFriends(string.Empty);
    }

    /// <summary>
    /// The caller's list is kept by reference, so ClearFilter also empties the caller's list. The
    /// display changes only on the next RefreshList.
    /// </summary>
    public void AddFilter(List<string> filter)
    {
        _filter = filter;
    }

    public void ClearFilter()
    {
        _filter.Clear();
    }

    protected void OnEnable () {
        SelectAll.OnClickUIItem += OnSelectAllClick;
        PrevButton.OnClickUIItem += OnPrevButtonClick;
        NextButton.OnClickUIItem += OnNextButtonClick;
        for (int i = 0;i < Elements.Count;i++) {
            if (Elements[i].SelectButton != null) {
                Elements[i].SelectButton.OnClickUIItem += OnFriendElementClick;
            }
        }
    }

    protected void OnDisable () {
        SelectAll.OnClickUIItem -= OnSelectAllClick;
        PrevButton.OnClickUIItem -= OnPrevButtonClick;
        NextButton.OnClickUIItem -= OnNextButtonClick;
        for (int i = 0;i < Elements.Count;i++) {
            if (Elements[i].SelectButton != null) {
                Elements[i].SelectButton.OnClickUIItem -= OnFriendElementClick;
            }
        }
    }

    void OnPrevButtonClick (tk2dUIItem sender) {
        SetCurrentPage(_currentPage - 1);
    }

    void OnNextButtonClick (tk2dUIItem sender) {
        SetCurrentPage(_currentPage + 1);
    }

    /// <summary>
    /// Pages are rounded up: 13 friends at 6 per page gives 2 full pages plus 1, so 3. This also
    /// resets paging to the first page and shows NotFoundText when there are no friends.
    /// </summary>
    public void SetElementsCount (int value) {
        _elementsCount = value;
        _pagesCount = _elementsCount / ElementsPerPage;
        if ((_elementsCount % ElementsPerPage) > 0) _pagesCount++;
        _elementsOffset = 0;
        _currentPage = 0;
        NotFoundText.SetActive((_elementsCount <= 0));

        // Only as many elements as exist in the pool can be visible, however many friends there
        // are.
        int visibleItemsCount = (_elementsCount <= Elements.Count) ? _elementsCount : Elements.Count;
        int rowsCount = Elements.Count / ElementsPerRow;

        int itemsInRow = (visibleItemsCount <= ElementsPerRow) ? visibleItemsCount : ElementsPerRow;
        Vector3 pos = new Vector3(0,0,0);
        
        // Centres the row around x = 0 with integer halves. For 4 items and an offset of 128, x
        // starts at -64 - 128 = -192, giving -192, -64, 64, 192. For 3 items it starts at -128,
        // giving -128, 0, 128.
        float offsetX = 0.0F;
        if(itemsInRow%2.0f ==0.0f){
            offsetX -= ElementOffset/2;
            offsetX -= (itemsInRow/2 - 1) * ElementOffset;
        }else{
            offsetX -= itemsInRow/2 * ElementOffset;
        }

        
        // When the pool has several rows but only one is filled, the row moves down half a step
        // toward the middle.
        if (rowsCount > 1 && visibleItemsCount <= itemsInRow) {
            pos.y -= ElementOffset / 2.0F;
           
        }
        int itemIndex = 0;
        
        pos.x = offsetX;
        
        for (int i = 0;i < Elements.Count;i++) {
            if (i < visibleItemsCount) {

                // A full row wraps: x returns to the row start and y drops one ElementOffset.
                if(itemIndex >= itemsInRow)
                {
                    if((_elementsCount - itemIndex) < itemsInRow){
                        int finishItemsInRow = _elementsCount - itemIndex;
                        offsetX = 0.0F;
                        if(finishItemsInRow%2.0f ==0.0f){
                            offsetX -= ElementOffset/2;
                            offsetX -= (finishItemsInRow/2 - 1) * ElementOffset;
                        }else{
                            offsetX -= finishItemsInRow/2 * ElementOffset;
                        }
                    }

                    pos.x = offsetX;
                    pos.y -= ElementOffset;
                    itemIndex = 0;
                }

                // Positions change only when ChangeElementsPosition is set. Activation happens
                // either way.
                if(ChangeElementsPosition)
                    Elements[i].transform.localPosition = StartPosition + pos;
                Elements[i].gameObject.SetActive(true);

                pos.x += ElementOffset;

            } else {
                Elements[i].gameObject.SetActive(false);
            }

            itemIndex++;
        }
    }

    /// <summary>
    /// Out-of-range pages are ignored. With zero pages, page 0 still passes, and RefreshList then
    /// returns at once.
    /// </summary>
    public void SetCurrentPage (int index) {
        if(index < 0 || (index >= _pagesCount) && _pagesCount > 0) return;
        _elementsOffset = index * ElementsPerPage;
        // The last page is shifted back so it stays full. With 13 friends at 6 per page, page 2
        // starts at 12, and 12 + 6 - 13 = 5, so it starts at 7 and shows friends 7 to 12.
        if(_elementsCount > ElementsPerPage && (_elementsOffset + ElementsPerPage) > _elementsCount)
        {
            _elementsOffset -= (_elementsOffset + ElementsPerPage) - _elementsCount;
        }
        _currentPage = index;
        PrevButton.gameObject.SetActive((_currentPage > 0));
        NextButton.gameObject.SetActive((_currentPage + 1) < _pagesCount);
        RefreshList(true);
    }

    /// <summary>
    /// Profiles with empty names are dropped before the optional shuffle.
    /// </summary>
    private void LoadFriendsList() {
        List<SocialProfile> friends = null;
        switch(FriendsType) {
            case FriendsListType.AppFriends:
                friends = _socialController.GetAppFriends();
                break;
            case FriendsListType.InvitableFriends:
                friends = _socialController.GetInvitableFriends();
                break;
        }

        List<SocialProfile> temp = new List<SocialProfile>();
        for (int i = 0; i < friends.Count; i++) {
            if(friends[i].Name.Length > 0)
                temp.Add(friends[i]);
        }

        // Draws a random remaining entry and removes it until none are left, giving a shuffled
        // order. Random.Range excludes its upper bound.
        if(RandomizeFriendsList) {
            _friendsList = new List<SocialProfile>();
            for(int i = 0, len = temp.Count; i < len; ++i) {
                int id = UnityEngine.Random.Range(0, temp.Count);
                if(temp[id].Name.Length > 0 || temp[id].FirstName.Length > 0)
                    _friendsList.Add(temp[id]);
                temp.RemoveAt(id);
            }
        }
        else {
            _friendsList = temp;
        }
    }

    /// <summary>
    /// Matching is a case-insensitive substring test on Name. An empty search reuses _friendsList
    /// itself as _friends.
    /// </summary>
    public void FindFriends(string find) {
        if(find.Length > 0) {
            _friends = new List<SocialProfile>();
            find = find.ToLower();
            for(int i = 0; i < _friendsList.Count; i++) {
                if(_friendsList[i].Name.ToLower().IndexOf(find) >= 0)
                    _friends.Add(_friendsList[i]);
            }
        } else {
            _friends = _friendsList;
        }

        // A new array clears every selection made under the previous search.
        _selected = new bool[_friends.Count];
        SetElementsCount(_friends.Count);
        SetCurrentPage(0);
        RefreshList(true);
        // InitImpl leaves _selectedAll false, so this toggle selects everything. After a previous
        // select-all it deselects instead, and OnFindFriends then selects all again.
        OnSelectAllClick(null);
    }

    /// <summary>
    /// With refreshUser false, only the filtered and checked states are updated, which avoids
    /// reloading profiles and avatars.
    /// </summary>
    public void RefreshList (bool refreshUser = true) {
        if (_elementsCount <= 0) return;
        int friendIndex = _elementsOffset;
        for (int i = 0;i < Elements.Count;i++) {
            if (Elements[i].gameObject.activeSelf && friendIndex < _friends.Count) {
                Elements[i].SetFiltered(_filter.Contains(_friends[friendIndex].Uid));
                if (refreshUser) {
                    Elements[i].SetUser(_friends[friendIndex]);
                }
                Elements[i].SetChecked(_selected[friendIndex]);
                friendIndex++;
            }
        }
    }

    /// <summary>
    /// The clicked element is matched to its profile by Uid, searching linearly through _friends.
    /// </summary>
    private void OnFriendElementClick (tk2dUIItem sender) {
        FriendElement element = sender.GetComponent<FriendElement>();

        int index = -1;
        for (int i = 0; i < _friends.Count; i++) {
            if(_friends[i].Uid == element.GetUserId()) {
                index = i;
                break;
            }
        }

        if(index < 0)
            return;

        _selected[index] = !_selected[index];
        element.SetChecked(_selected[index]);

        // Select-all counts as on only when every entry in _selected is true.
        _selectedAll = true;
        for (int i = 0;i < _selected.Length;i++) {
            if (!_selected[i]) _selectedAll = false;
        }
        SelectedAllIcon.gameObject.SetActive(_selectedAll);
        RefreshSelectedText();
        if(OnSelectedChange != null) OnSelectedChange();
    }

    public bool IsSelectedAll () {
        return _selectedAll;
    }

    /// <summary>
    /// Entries whose Uid is in _filter keep their previous selection.
    /// </summary>
    public void SetSelectAll (bool selected) {
        for (int i = 0;i < _selected.Length;i++) {
            if (!_filter.Contains(_friends[i].Uid)) {
                _selected[i] = selected;
            }
        }
        RefreshList(false);
        _selectedAll = selected;
        SelectedAllIcon.gameObject.SetActive(_selectedAll);
        RefreshSelectedText();
    }

    private void OnSelectAllClick (tk2dUIItem sender) {
        SetSelectAll(!IsSelectedAll());
        if(OnSelectedChange != null) OnSelectedChange();
    }

    /// <summary>
    /// Builds the selection by walking _selected against the current _friends.
    /// </summary>
    public List<SocialProfile> GetSelectedItems () {
        List<SocialProfile> temp = new List<SocialProfile>();
        for (int i = 0;i < _selected.Length;i++) {
            if (!_selected[i]) continue;
            temp.Add(_friends[i]);
        }
        return temp;
    }

    public int GetSelectedCount () {
        int selectedCount = 0;
        for (int i = 0;i < _selected.Length;i++) {
            if (!_selected[i]) continue;
            selectedCount++;
        }
        return selectedCount;
    }

    /// <summary>
    /// _timer is reset only when the text changes, so once it passes the delay the field is
    /// compared every frame.
    /// </summary>
    public void Update () {
        if (_timer >= 0.0F) {
            _timer += Time.deltaTime;
            if (_timer >= SearchUpdateDelay) {
                OnFindFriends(InputField.text);
            }
        }
    }

    /// <summary>
    /// The search reruns only when the field text differs from the last search. Afterwards every
    /// non-filtered friend ends up selected.
    /// </summary>
    protected void OnFindFriends (string text) {
        if (InputField.text != _lastFindText) {
            _timer = 0.0F;
            _lastFindText = InputField.text;
            FindFriends(text);
            SetSelectAll(true);
            if(OnSelectedChange != null)
                OnSelectedChange();
        }
    }
    /// <summary>
    /// The format defaults to "{0}/{1}" unless a GUILocalizedText supplies a localized one.
    /// Filtered friends are taken off the total, so 10 friends, 2 of them filtered, with 4 selected
    /// reads "4/8".
    /// </summary>
    public void RefreshSelectedText(){
        string text = "{0}/{1}";
        GUILocalizedText localization = SelectedCountText.GetComponent<GUILocalizedText>();

        if (localization != null) {
            text = LanguageController.GetText(localization.Element);
        }
        int totalFriends = _friends.Count;
        foreach(string id in _filter)
        {
            foreach(SocialProfile prof in _friends)
            {
                if(prof.Uid == id)
                {
                    totalFriends--;
                    
                }
            }
        }
        SelectedCountText.Text = string.Format(text, GetSelectedCount(), totalFriends);
        SelectedCountText.Commit();
    }
}
