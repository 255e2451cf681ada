/*
 * Round-trips one versioned data class through PlayerPrefsDataHolder: fills every field kind,
 * writes, reloads PlayerPrefs, then reads a fresh holder and compares field by field.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class PlayerPrefsDataTests : TestWorld
    {
        /// <summary>
        /// Each saved field carries a BundleVersion; NotSaved has none and is expected back as its
        /// default.
        /// </summary>
        [BundleVersion(3)]
        public class Saved : IPlayerPrefsData
        {
            [BundleVersion(3)] public List<int> Numbers = new List<int>();
            [BundleVersion(3)] public Dictionary<string, int> Counts = new Dictionary<string, int>();
            [BundleVersion(3)] public RewardType Kind;
            /// <summary>
            /// Stored by name rather than by number, as EnumStoreType.Name asks.
            /// </summary>
            [BundleVersion(3), EnumStoreType(EnumStoreType.Name)] public SceneId Scene;
            [BundleVersion(3)] public DateTime When;
            [BundleVersion(3)] public List<RewardData> Rewards = new List<RewardData>();
            [BundleVersion(3)] public string Note;
            public int NotSaved;
        }

        [Fact]
        public void HolderRoundTripsListsDictionariesEnumsDatesAndNestedData()
        {
            var first = new PlayerPrefsDataHolder<Saved>();
            first.Data.Numbers.AddRange(new[] { 3, 1, 2 });
            first.Data.Counts["a"] = 7;
            first.Data.Kind = RewardType.Life;
            first.Data.Scene = SceneId.Tree17;
            first.Data.When = new DateTime(2026, 12, 14, 10, 30, 5);
            first.Data.Rewards.Add(new RewardData(RewardType.Life, 2));
            // A quote inside the string checks that the stored text escapes it.
            first.Data.Note = "x\"y";
            first.Data.NotSaved = 9;
            first.WriteData();
            // Reloaded between write and read, so the second holder starts from the reloaded prefs
            // rather than from the first holder's object.
            UnityEngine.PlayerPrefs.Reload();

            Saved read = new PlayerPrefsDataHolder<Saved>().Data;
            Assert.Equal(new[] { 3, 1, 2 }, read.Numbers);
            Assert.Equal(7, read.Counts["a"]);
            Assert.Equal(RewardType.Life, read.Kind);
            Assert.Equal(SceneId.Tree17, read.Scene);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 5), read.When);
            Assert.Equal(RewardType.Life, read.Rewards[0].RewardType);
            Assert.Equal(2, read.Rewards[0].Count);
            Assert.Equal("x\"y", read.Note);
            // 9 was written, but without a BundleVersion the field is not stored, so 0 is
            // expected.
            Assert.Equal(0, read.NotSaved);
        }
    }
}
