/*
 * Shows one leaderboard row with the score, the 1-based position and the name from TopPersonData.
 * The border sprite depends on whether the row belongs to the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class FriendSlot : MonoBehaviour
{
#region Inspector
    [SerializeField]
    private TextMeshController _score;
    [SerializeField]
    private TextMeshController _name;
    [SerializeField]
    private TextMeshController _position;
    [SerializeField]
    private tk2dSprite _border;
    [SerializeField]
    private tk2dSprite _dummy;

    [SerializeField]
    private List<SlotGraphicsData> _graphicsData = new List<SlotGraphicsData>();
    [Serializable]
    private class SlotGraphicsData
    {
        public bool IsPlayer;
        public string BorderSpriteName;
        public Color PositionTextColor;
        public string PositionBackSpriteName;
    }

#endregion
    private int _index;

    public int Index
    {
        get { return _index; }
    }

    /// <summary>
    /// The index is zero-based, but the shown position adds one, so index 0 displays "1".
    /// </summary>
    public void Initialize(int index, TopPersonData data)
    {
        _index = index;
        _score.SetText(data.Score.ToString());
        _position.SetText((index + 1).ToString());
        _name.SetText(data.Name);

        var graphicsData = GetGraphicsData(data.PersonType == TopPersonType.Player);
        _border.SetSprite(graphicsData.BorderSpriteName);
    }

    /// <summary>
    /// Returns the first _graphicsData entry whose IsPlayer matches, so list order decides between
    /// duplicates.
    /// </summary>
    private SlotGraphicsData GetGraphicsData(bool isPlayer)
    {
        return _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
    }
}
