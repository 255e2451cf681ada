/*
 * Runs a debug panel for opening a chosen season and level. Two input fields are held between 1
 * and the Constants maximums. The paywall toggle is shown only for a season's last level. The open
 * handler wipes saved data, opens the level and flashes a confirmation checker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace StandaloneEditor
{
    public class OpenSeasonGroup : MonoBehaviour
    {
        [SerializeField] private InputField _season;
        [SerializeField] private InputField _level;
        [SerializeField] private Toggle _paywallToggle;
        [SerializeField] private GameObject _paywallToggleGroup;
        [SerializeField] private GameObject _levelOpenedChecker;

        private int Season
        {
            get
            {
                // The text is parsed on every read, so int.Parse throws if the field is empty or
                // not a number.
                return int.Parse(_season.text);
            }
        }

        private int Level
        {
            get
            {
                return int.Parse(_level.text);
            }
        }

        private void Start()
        {
            // Replacing the events discards any listeners set in the inspector before this class
            // adds its own.
            _season.onValueChanged = new InputField.OnChangeEvent();
            _season.onValueChanged.AddListener(OnSeasonChanged);

            _level.onValueChanged = new InputField.OnChangeEvent();
            _level.onValueChanged.AddListener(OnLevelChanged);

            // Setting the text fires the handlers above, so starting the level field at its
            // maximum also shows the paywall group.
            _season.text = Constants.MAX_SEASON_COUNT.ToString();
            _level.text = Constants.MAX_LEVEL_IN_SEASON.ToString();
            _paywallToggle.Switch(true);
        }

        private void OnSeasonChanged(string str)
        {
            // An empty field is left alone so it can be cleared while typing. Any other value is
            // clamped and written back, so 0 becomes 1.
            if (string.IsNullOrEmpty(str))
                return;

            var value = int.Parse(str);

            value = Mathf.Clamp(value, 1, Constants.MAX_SEASON_COUNT);

            _season.text = value.ToString();
        }

        private void OnLevelChanged(string str)
        {
            if (string.IsNullOrEmpty(str))
                return;

            var value = int.Parse(str);

            value = Mathf.Clamp(value, 1, Constants.MAX_LEVEL_IN_SEASON);

            _level.text = value.ToString();

            _paywallToggleGroup.SetActive(value == Constants.MAX_LEVEL_IN_SEASON);
        }

        private void OpenLevelButtonClick()
        {
            // All PlayerPrefs are deleted first, so LoadUserData reads empty preferences before
            // the level is cheat-opened. The toggle state is passed even when its group is hidden.
            PlayerPrefs.DeleteAll();
            UserDataHolder.LoadUserData();
            UserDataHolder.CheatOpenLevel(Season, Level, _paywallToggle.IsOn);
            AnimateLevelOpenedChecker();
        }

        private void AnimateLevelOpenedChecker()
        {
            // Both tweens start now, with the shrink delayed 0.4 s: the checker grows for 0.2 s,
            // holds for 0.2 s, then shrinks for 0.2 s.
            _levelOpenedChecker.transform.DOScale(1f, 0.2f)
                .SetEase(Ease.OutBack);
            _levelOpenedChecker.transform.DOScale(0f, 0.2f)
                .SetEase(Ease.InBack)
                .SetDelay(0.4f);
        }
    }
}
