/*
 * Scrolls a horizontal strip of TopPerson slots by dragging, over a data list that can hold more
 * entries than there are slots. While the pane is held, Update moves the content by the pointer's
 * world-space delta. After release, the last delta decays toward zero as inertia. Move clamps the
 * content between its default x and the end of the list, and CalculateReplaces recycles the slot
 * leaving one side to the other side with the next data index. Initialize restores the original
 * slot order and positions, because recycling reorders Slots and moves the slot transforms.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class FriendsScrollPanel : MonoBehaviour {
#region Inspector
    [SerializeField]
    private Transform _contentTransform;
    /// <summary>
    /// Limit applied to the y of the inertia delta.
    /// </summary>
    [SerializeField]
    private float _maxFadeOffset;
    [SerializeField]
    private float _lerpSpeed;
    [SerializeField]
    private float _speedMul;
    [SerializeField]
    private int _distanceBetweenSlots;
    [SerializeField]
    private Vector3 _defaultContentPosition;
    /// <summary>
    /// Number of slots that fit on screen. Lists shorter than this cannot be dragged, and the
    /// scroll limit subtracts it.
    /// </summary>
    [SerializeField]
    private float _slotsOnScreen;
#endregion
    [SerializeField]
    private List<TopPerson> Slots = new List<TopPerson>();


    private Vector3 _lastOffset;
    private Vector3 _currentOffset;
    private Vector3 _fadeOffset;

    private bool _isMouseDown;
    /// <summary>
    /// Horizontal movement accumulated since the last slot recycle.
    /// </summary>
    private float _summaryOffset;
    private int _count;
    private Camera _camera;
    private List<TopPersonData> _data;
    private List<TopPerson> _initialSlots;
    private List<Vector3> _initialSlotPositions;

    
	public void Initialize (List<TopPersonData> data) {
        _data = data;
        _camera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
        _count = data.Count;
        _contentTransform.localPosition = _defaultContentPosition;
        _summaryOffset = 0;

        // On the first call, the slot order and positions are snapshot. Later calls restore that
        // snapshot before reusing the slots.
        if (_initialSlots == null)
        {
            _initialSlots = new List<TopPerson>(Slots);
            _initialSlotPositions = new List<Vector3>();
            for (int i = 0; i < Slots.Count; i++)
            {
                _initialSlotPositions.Add(Slots[i].transform.localPosition);
            }
        }
        else
        {
            Slots.Clear();
            Slots.AddRange(_initialSlots);
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].transform.localPosition = _initialSlotPositions[i];
            }
        }

        // Slots beyond the data count are hidden. The others show entries 0, 1, 2 and so on in
        // slot order.
        for (int i = 0; i < Slots.Count; i++)
        {
            if (i >= data.Count)
            {
                Slots[i].gameObject.SetActive(false);
            }
            else
            {
                Slots[i].gameObject.SetActive(true);
                Slots[i].Initialize(i, data[i]);
            }
        }
	}

    /// <summary>
    /// Pressing resets the reference point and clears inertia, so the first delta is zero.
    /// </summary>
    private void OnPaneDown()
    {
        if (_data.Count < _slotsOnScreen)
        {
            return;
        }

        ResetControls();
        _isMouseDown = true;
    }

    private void OnPaneRelease()
    {
        _isMouseDown = false;
    }
	
	private void Update () {
        Vector3 offset = Vector3.zero;

        if (_isMouseDown)
        {
            offset = CalculateNewPosition();
        }
        else
        {
            // Without a held pointer, the inertia decays each frame. Vector3 equality is
            // approximate, so the decay ends with an early return once the inertia is near zero.
            _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);

            if (_fadeOffset == Vector3.zero)
                return;

            offset = _fadeOffset;
        }

        Move(offset);
	}

    /// <summary>
    /// The delta is the difference between two successive scaled pointer positions. The y of the
    /// stored inertia copy is clamped by Mathf.Clamp to ±_maxFadeOffset.
    /// </summary>
    private Vector3 CalculateNewPosition()
    {
        _lastOffset = _currentOffset;

        _currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);

        Vector3 offset = _currentOffset - _lastOffset;

        _fadeOffset = offset.SetY(Mathf.Clamp(offset.y, -_maxFadeOffset, _maxFadeOffset));

        return offset;
    }

    /// <summary>
    /// The content can move left by at most the width of the entries that do not fit. Moving past
    /// either bound snaps the content to that bound and skips recycling.
    /// </summary>
    private void Move(Vector3 offset)
    {
        Vector3 calculatedPosition = _contentTransform.localPosition + offset;
        bool badX = false;

        if (calculatedPosition.x > _defaultContentPosition.x)
        {
            calculatedPosition = _defaultContentPosition;
            badX = true;
        }

        // With 10 entries, a slot distance of 100 and 4 slots on screen, the limit is 1000 - 400 =
        // 600, so x stays between default - 600 and default.
        float maxX = (_count * _distanceBetweenSlots) - _slotsOnScreen * _distanceBetweenSlots;

        if (calculatedPosition.x < _defaultContentPosition.x - maxX)
        {
            calculatedPosition = _defaultContentPosition.AddX(-maxX);
            badX = true;
        }

        // The content's y is forced to 0, so only x scrolls.
        _contentTransform.localPosition = calculatedPosition.SetY(0);

        if (offset.x != 0 && !badX)
        {
            CalculateReplaces(offset);
        }
    }


    /// <summary>
    /// Each crossing of one slot distance recycles one slot, and _summaryOffset is pulled back by
    /// that distance. At a distance of 100 and a default x of 0, a total drag of +100 moves the
    /// last slot to the front and returns the sum to 0.
    /// </summary>
    private void CalculateReplaces(Vector3 offset)
    {
        _summaryOffset += offset.x;

        if (_summaryOffset >= _distanceBetweenSlots + _defaultContentPosition.x)
        {
            _summaryOffset -= _distanceBetweenSlots;

            TopPerson temp = Slots[Slots.Count - 1];
            Slots.RemoveAt(Slots.Count - 1);
            Slots.Insert(0, temp);
            // The recycled slot takes the index before its new neighbour and sits one distance to
            // its left. It is hidden when that index is outside the data.
            int nextIndex = Slots[1].Index - 1;

            if (nextIndex >= 0 && nextIndex < _data.Count)
            {
                temp.gameObject.SetActive(true);
                temp.Initialize(nextIndex, _data[nextIndex]);
            }
            else
            {
                temp.gameObject.SetActive(false);
            }

            temp.transform.localPosition = new Vector3(Slots[1].transform.localPosition.x - _distanceBetweenSlots, 0, 0);
        }

        // Mirror case: the first slot moves to the end with the index after its new left
        // neighbour.
        if (_summaryOffset <= -_distanceBetweenSlots + _defaultContentPosition.x)
        {
            _summaryOffset += _distanceBetweenSlots;

            TopPerson temp = Slots[0];
            Slots.RemoveAt(0);
            Slots.Add(temp);
            int nextIndex = Slots[Slots.Count - 2].Index + 1;

            if (nextIndex >= 0 && nextIndex < _data.Count)
            {
                temp.gameObject.SetActive(true);
                temp.Initialize(nextIndex, _data[nextIndex]);
            }
            else
            {
                temp.gameObject.SetActive(false);
            }

            temp.transform.localPosition = new Vector3(Slots[Slots.Count - 2].transform.localPosition.x + _distanceBetweenSlots, 0, 0);
        }
    }

    /// <summary>
    /// Both pointer samples start at the press position.
    /// </summary>
    private void ResetControls()
    {
        _lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
        _currentOffset = _lastOffset;
        _fadeOffset = Vector3.zero;
    }
}
