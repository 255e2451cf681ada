/*
 * Shows one tree quest: the reward decoration's icon, a progress bar with a percentage, a bulleted
 * list of localized task lines, and either a claim button or a cap. Init captures the bar's width
 * limits before RefreshProgress sizes the fill from them. RefreshProgress also decides whether the
 * quest can be claimed. Each task line comes from a localization key derived from the quest type.
 * The key switches to a singular form for small counts, and the text is formatted with the task
 * count and, for tile quests, a colour word.
 */
using UnityEngine;
using Zenject;

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeQuestDisplay : MonoBehaviour
    {
        [Inject] private TreeDecorDataView _view;
        [SerializeField] private tk2dSprite ToyIcon;
        [SerializeField] private tk2dSlicedSprite ProgressBar;
        [SerializeField] private tk2dSlicedSprite Progress;
        [SerializeField] private TextMeshController ProgressText;
        [SerializeField] private TextMeshController TasksText;
        /// <summary>
        /// Set by Init; the timed subclass reads it to stop its countdown.
        /// </summary>
        protected bool claimable;
        [SerializeField] protected tk2dUIItem _claimUIItem;
        [SerializeField] private GameObject ClaimButton;
        [SerializeField] private GameObject ClaimCap;
        /// <summary>
        /// The full bar width and the fill sprite's own width; the fill is scaled between the two.
        /// </summary>
        private float _maxProgressWidth;
        private float _minProgressWidth;
        public tk2dUIItem ClaimUIItem => _claimUIItem;

        public void Init(TreeQuest quest)
        {
            ToyIcon.SetSprite(_view.GetData(quest.Reward).IconSprite);
            // Taken before RefreshProgress, which sizes the fill from these two widths.
            _maxProgressWidth = ProgressBar.dimensions.x;
            _minProgressWidth = Progress.CurrentSprite.GetBounds().size.x;
            claimable = RefreshProgress(quest);
            string tasksText = "\n";
            foreach (var pair in quest.Conditions)
            {
                LangElement textKey = LocFromSubquest(pair.Key);
                // Small targets use singular text: level tasks under 5 use Tree_Quest_Level, and
                // an invite task of exactly 1 uses Tree_Quest_Invite.
                if (textKey == LangElement.Tree_Quest_Levels && pair.Value.Task < 5)
                {
                    textKey = LangElement.Tree_Quest_Level;
                }
                if (textKey == LangElement.Tree_Quest_Invites && pair.Value.Task == 1)
                {
                    textKey = LangElement.Tree_Quest_Invite;
                }
                var text = LanguageController.GetText(textKey);
                // Only texts with a {0} placeholder are formatted; others are used as written.
                if (text.Contains("{0}"))
                {
                    text = ProcessText(text, pair.Value.Task, pair.Key);
                }
                tasksText += "• " + text + "\n";
            }
            TasksText.SetText(tasksText);
            ClaimButton.SetActive(claimable);
            ClaimCap.SetActive(!claimable);
        }

        protected bool RefreshProgress(TreeQuest quest)
        {
            float progress = 0;
            // Each condition has equal weight. With no conditions the loop adds nothing, so
            // progress stays 0 and the quest is not claimable.
            float progressWeight = 1f / quest.Conditions.Count;
            foreach (var pair in quest.Conditions)
            {
                // Multi-step tasks add their done fraction, while one-step tasks count fully once
                // anything is done. Example with two conditions, 3 of 10 and 1 of 1: 0.5 * 3 / 10
                // + 0.5 = 0.65, shown as 65%.
                if (pair.Value.Task > 1)
                {
                    progress += progressWeight * pair.Value.Done / pair.Value.Task;
                }
                else if (pair.Value.Done > 0)
                {
                    progress += progressWeight;
                }
            }
            // Under 1% the fill is made transparent, so its minimum width does not show when the
            // percentage reads 0%.
            if ((int)(progress * 100) >= 1)
            {
                Progress.color = Color.white;
            }
            else
            {
                Progress.color = new Color(1, 1, 1, 0);
            }
            // Width runs linearly from the fill's own width at 0 to the full bar width at 1.
            Progress.dimensions = new Vector2(progress * (_maxProgressWidth - _minProgressWidth) + _minProgressWidth, Progress.dimensions.y);
            ProgressText.SetText((int)(progress*100)+"%");
            // Claimable only when the weighted progress reaches 1.
            return progress >= 1;
        }

        /// <summary>
        /// Builds "Tree_Quest_" plus the quest type name and parses it as a LangElement, with NONE
        /// as the fallback. Every type whose name contains "Tiles" maps to Tree_Quest_Tiles.
        /// </summary>
        private LangElement LocFromSubquest(TreeQuestType subQuest)
        {
            var qName = subQuest.ToString();
            if (qName.Contains("Tiles"))
            {
                qName = "Tiles";
            }
            return EnumUtils.Parse<LangElement>($"Tree_Quest_{qName}", LangElement.NONE, true);
        }

        /// <summary>
        /// {0} always gets the task count. When the text also has {1}, that slot gets a colour word
        /// for the tile quest in the current language: Russian words for RU, ItemColor names for
        /// EN, and "???" for other languages. Unknown quest types log and fall back to the "any"
        /// word.
        /// </summary>
        private string ProcessText(string text, int task, TreeQuestType key)
        {
            if (text.Contains("{1}"))
            {
                string colorName = string.Empty;
                switch (LanguageController.CurrentLanguage)
                {
                    case LangType.RU:
                        switch (key)
                        {
                            case TreeQuestType.TilesBlue:
                                colorName = "синих";
                                break;
                            case TreeQuestType.TilesGreen:
                                colorName = "зеленых";
                                break;
                            case TreeQuestType.TilesRed:
                                colorName = "красных";
                                break;
                            case TreeQuestType.TilesYellow:
                                colorName = "желтых";
                                break;
                            case TreeQuestType.TilesPurple:
                                colorName = "сиреневых";
                                break;
                            case TreeQuestType.TilesOrange:
                                colorName = "оранжевых";
                                break;
                            case TreeQuestType.TilesAny:
                                colorName = "любых";
                                break;
                            default:
                                Debug.LogException(new System.Exception("Wrong logic with quest text arguments"));
                                colorName = "любых";
                                break;
                        }
                        break;
                    case LangType.EN:
                        switch (key)
                        {
                            case TreeQuestType.TilesBlue:
                                colorName = ItemColor.blue.ToString();
                                break;
                            case TreeQuestType.TilesGreen:
                                colorName = ItemColor.green.ToString();
                                break;
                            case TreeQuestType.TilesRed:
                                colorName = ItemColor.red.ToString();
                                break;
                            case TreeQuestType.TilesYellow:
                                colorName = ItemColor.yellow.ToString();
                                break;
                            case TreeQuestType.TilesPurple:
                                colorName = ItemColor.purple.ToString();
                                break;
                            case TreeQuestType.TilesOrange:
                                colorName = ItemColor.orange.ToString();
                                break;
                            case TreeQuestType.TilesAny:
                                colorName = ItemColor.any.ToString();
                                break;
                            default:
                                Debug.LogException(new System.Exception("Wrong logic with quest text arguments"));
                                colorName = ItemColor.any.ToString();
                                break;
                        }
                        break;
                    default:
                        Debug.LogException(new System.Exception("Quest text language is not implemented"));
                        colorName = "???";
                        break;
                }
                return string.Format(text, task, colorName);
            }
            return string.Format(text, task);
        }
    }
}
