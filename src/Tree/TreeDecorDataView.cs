/*
 * Holds the serialized toy data list and serves lookups by kind. It also builds two filtered
 * lists, quest-only toys and toys whose gain way is in ImpList, on first access and caches them.
 * Instance is a static reference that is assigned in Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tree
{
    public class TreeDecorDataView : MonoBehaviour
    {
        [SerializeField]
        private List<TreeToyData> _data;

        public static TreeDecorDataView Instance;

        private List<TreeToyData> _questOnlyToys;

        private List<TreeToyData> _implementedData;

        public List<TreeDecorGainWay> ImpList = new List<TreeDecorGainWay>() { TreeDecorGainWay.Pay4, TreeDecorGainWay.Pay2, TreeDecorGainWay.QuestOnly, TreeDecorGainWay.Coins500, TreeDecorGainWay.Coins300, TreeDecorGainWay.Coins200, TreeDecorGainWay.Coins100 };

        /// <summary>
        /// Cached on first read, so later edits to _data are not reflected in this list.
        /// </summary>
        public List<TreeToyData> QuestOnlyToys
        {
            get { return _questOnlyToys ?? (_questOnlyToys = _data.Where(t => t.GainWay == TreeDecorGainWay.QuestOnly).ToList()); }
        }

        /// <summary>
        /// Also cached on first read, so changing ImpList after the first access has no effect
        /// here.
        /// </summary>
        public List<TreeToyData> ImplementedData
        {
            get { return _implementedData ?? (_implementedData = _data.Where(t => ImpList.Contains(t.GainWay)).ToList()); }
        }

        void Start()
        {
            // Instance stays null until this runs, so reading it earlier returns null.
            Instance = this;
        }

        public TreeToyData GetData(TreeDecorKind kind)
        {
            // Returns the first entry with a matching kind, or null if there is none.
            return _data.FirstOrDefault(t => t.Kind == kind);
        }
    }
}
