/*
 * Shows a gift that grows with the decorations placed on the tree, counts down to a target date,
 * and then lets the player open it for a reward. Start calls CalculatePoints, which turns the
 * saved decorations into a score and assigns the Stage property. The Stage setter plays a sound,
 * shows or hides and positions the gift, restarts the countdown coroutine and picks the sprite.
 * When the countdown reaches zero the open button appears. Open then builds a GiftReward from the
 * current stage, hands it to the gift animator, reports its parts to analytics and, one second
 * later, sets the stage back to zero.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

// ПОДАРОК ЗДЕСЬ!

namespace Tree
{
    [ExecuteInEditMode]
    public class TreeGift : MonoBehaviour
    {
        /// <summary>
        /// Tells whether the gift was taken and supplies the saved decorations that feed the score.
        /// </summary>
        [Inject]
        private TreeData.ITree17DataController _dataController;

        /// <summary>
        /// Used only to look up a toy's gain way, which decides how many points that toy is worth.
        /// </summary>
        [Inject]
        private TreeDecorDataView _view;

        [Inject]
        private IAnalyticsController _analyticsController;

        /// <summary>
        /// Active for any stage above zero and inactive for stage zero; its active state also
        /// decides whether the countdown is started.
        /// </summary>
        public GameObject _root;
        public Transform _rootTF;

        /// <summary>
        /// Enabled only while time remains; it is disabled together with the timer when the
        /// countdown ends.
        /// </summary>
        [SerializeField]
        private tk2dUIItem _timerUIItem;


        /// <summary>
        /// Sits at the same spot as the ribbons for stages 1 and 2, and is moved apart from them
        /// for stages 3 to 5.
        /// </summary>
        [SerializeField]
        private Transform _giftTransform;

        /// <summary>
        /// The sprite is picked by the stage's enum name, so the sprite collection needs an entry
        /// named after each visible stage.
        /// </summary>
        [SerializeField]
        private tk2dSprite _sprite;

        [SerializeField]
        private Transform _activesTransform;

        [SerializeField]
        private GameObject _timer;                      // The timer itselft

        [SerializeField]
        private TextMeshController _timerTMC;           // Timer numbers.

        /// <summary>
        /// Hidden while counting down and on opening; shown by RefreshTimer once the target moment
        /// has passed.
        /// </summary>
        [SerializeField]
        private GameObject _openButton;

        /// <summary>
        /// Default countdown target; RefreshTimer overwrites it when the current language is RU.
        /// </summary>
        private DateTime _targetDate = new DateTime(2016, 12, 25);

        /// <summary>
        /// Handle to the running countdown, kept so each stage change can stop the old one before
        /// it starts a new one.
        /// </summary>
        private Coroutine timerCoroutine;

        /// <summary>
        /// Enabled in Open so the opening animation can play.
        /// </summary>
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private TreeGiftAnimator _giftAnimator;


        // Use it to change size of stage.
        public GiftStage Stage
        {
            get
            {
                return __stage;
            }

            // The sound is chosen before the taken check and compares against the previous stage.
            // A rise from stage zero plays the show-up sound, any other rise plays the grow sound,
            // and an equal or lower value plays nothing.
            private set
            {
                // If the stage increased.
                if (value > __stage)
                {
                    if (__stage == GiftStage.GiftStage_0)
                    {
                        SoundController.Play(SoundType.t_gift_showup);
                    }
                    else
                    {
                        SoundController.Play(SoundType.t_gift_grow);
                    }
                }

                // If gift was already taken - then dont chage stage anymore.
                if (_dataController.IsGiftTaken())
                {
                    __stage = GiftStage.GiftStage_0;
                }
                else
                {
                    __stage = value;
                }

                switch (__stage)    // СТВОРЯЕМ ПОДАРОК
                {
                    case GiftStage.GiftStage_0:
                        _root.SetActive(false);
                        break;

                    case GiftStage.GiftStage_1:
                    case GiftStage.GiftStage_2:
                        _root.SetActive(true);                     // Включаем его
                        // The chained assignment puts the gift and the ribbons at the same local
                        // position.
                        _giftTransform.localPosition = _activesTransform.localPosition = new Vector3(0f, 0f, -2); // позиция
                        break;

                    case GiftStage.GiftStage_3:
                    case GiftStage.GiftStage_4:
                    case GiftStage.GiftStage_5:
                        _root.SetActive(true);                     // Включаем его
                        // Первый подарок сместить вниз, чтобы вместить все три овала.
                        _giftTransform.localPosition = new Vector3(0f, -20f, -2);
                        // Нижней ленточке добавить отступ, чтобы она не наезжала на ближайшую гирлянду.
                        _activesTransform.localPosition = new Vector3(0f, 20f, -2);
                        break;

                    default:
                        break;
                }

                // The old countdown is stopped first so repeated stage changes do not stack
                // countdowns. At stage zero the countdown is stopped and not restarted, because
                // the root is then inactive.
                if (timerCoroutine != null)
                {
                    StopCoroutine(timerCoroutine);
                }

                if (_root.activeSelf)
                {
                    timerCoroutine = StartCoroutine(RefreshTimer());
                    // The sprite name is the enum name, for example GiftStage_3.
                    _sprite.SetSprite(__stage.ToString());
                }
            }
        }


        public void Open()
        {
            SoundController.Play(SoundType.t_gift_open);

            _openButton.SetActive(false);
            _animator.enabled = true;
            // The reward comes from the stage still in effect. Stage 1 picks its bonus at random,
            // so two openings at that stage can differ.
            GiftReward reward = new GiftReward(Stage);
            _giftAnimator.OpenGift(reward);

            // Coins are always reported, even when zero; the other parts are reported only when
            // above zero. For stage 3 that makes two calls: 500 coins, and 2 of all bonuses.
            _analyticsController.TreeGiftTaken(Stage, RewardType.Coins, reward.Coins);
            if (reward.AllBonuses > 0)
            {
                _analyticsController.TreeGiftTaken(Stage, RewardType.BonusesAll, reward.AllBonuses);
            }

            if (reward.Single > 0)
            {
                _analyticsController.TreeGiftTaken(Stage, RewardType.BonusSnowball, reward.Single);
            }

            if (reward.Line > 0)
            {
                _analyticsController.TreeGiftTaken(Stage, RewardType.BonusLightning, reward.Line);
            }

            if (reward.Mixer > 0)
            {
                _analyticsController.TreeGiftTaken(Stage, RewardType.BonusWind, reward.Mixer);
            }

            // The stage is cleared one second later rather than at once, so Stage still reads the
            // opened value above and the root stays visible for that second.
            StartCoroutine(reset());
        }

        // After one second set stage to default.
        private IEnumerator reset()
        {
            yield return new WaitForSeconds(1f);
            Stage = GiftStage.GiftStage_0;
        }

        /// <summary>
        /// The stage is computed once at start; later decoration changes need an explicit
        /// CalculatePoints call.
        /// </summary>
        private void Start()
        {
            CalculatePoints();
        }

        private IEnumerator RefreshTimer()
        {
            // If reading the language throws, the error is logged and the default target is kept.
            try
            {
                if (LanguageController.CurrentLanguage == LangType.RU)
                    _targetDate = new DateTime(2017, 1, 1);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            //новый год
            var tick = false;
            bool isTimeLeft;
            do
            {
                // The separator alternates between a colon and a space on each one-second pass, so
                // it blinks.
                tick = !tick;
                var split = !tick ? " " : ":";
                var span = _targetDate - DateTime.Now;
                // When time runs out the timer is hidden and the open button shown, and the loop
                // ends after this last pass.
                isTimeLeft = span.TotalSeconds > 0;
                _timerUIItem.enabled = isTimeLeft;
                _timer.SetActive(isTimeLeft);
                _openButton.SetActive(!isTimeLeft);
                if (isTimeLeft)
                {
                    // More than a day left shows days, hours and minutes: 2 days 3 hours 5 minutes
                    // gives "2d. 03:05", with д instead of d for RU. A day or less shows hours,
                    // minutes and seconds, such as "05:07:09".
                    if (span.TotalDays > 1)
                    {
                        _timerTMC.Text = span.Days + (LanguageController.CurrentLanguage != LangType.RU ? "d" : "д") +
                                         ". " +
                                         span.Hours.ToString("D2") + split +
                                         span.Minutes.ToString("D2");
                    }
                    else
                    {
                        _timerTMC.Text = span.Hours.ToString("D2") + split +
                                         span.Minutes.ToString("D2") + split +
                                         span.Seconds.ToString("D2");
                    }
                }
                _timerTMC.Commit();
                yield return new WaitForSeconds(1f);
            } while (isTimeLeft);
        }
        /// <summary>
        /// Backing field for Stage; only the Stage setter writes it.
        /// </summary>
        GiftStage __stage;

        // Method to compute stage.
        public void CalculatePoints()
        {
            // The score stays zero when the gift was already taken, which leads to stage zero
            // below.
            int score = 0;
            if (_dataController.IsGiftTaken() == false)
            {
                var decors = _dataController.LoadTreeDecorations();
                foreach (var d in decors)
                {
                    // Garlands are worth 4 and tinsel 2. Toys are worth 6, 4 or 2 depending on
                    // their gain way. Any other gain way or decoration type adds nothing.
                    switch (d.Type)
                    {
                        case TreeDecorType.Garland:
                            score += 4;
                            break;

                        case TreeDecorType.Tinsel:
                            score += 2;
                            break;

                        case TreeDecorType.Toy:
                            switch (_view.GetData(d.Kind).GainWay)
                            {
                                case TreeDecorGainWay.Pay4:
                                case TreeDecorGainWay.QuestOnly:
                                    score += 6;
                                    break;

                                case TreeDecorGainWay.Pay2:
                                case TreeDecorGainWay.Coins200:
                                    score += 4;
                                    break;

                                case TreeDecorGainWay.Coins100:
                                    score += 2;
                                    break;
                            }
                            break;
                    }
                }
            }

            // Score 0 gives stage 0, 1 to 4 stage 1, 5 to 20 stage 2, 21 to 45 stage 3, 46 to 70
            // stage 4, and above 70 stage 5. For example, one garland and two Pay4 toys give 4 + 6
            // + 6 = 16, which is stage 2.
            if (score >= 1)
            {
                if (score >= 5)
                {
                    if (score > 20)
                    {
                        if (score > 45)
                        {
                            if (score > 70)
                            {
                                Stage = GiftStage.GiftStage_5;
                            }
                            else
                            {
                                Stage = GiftStage.GiftStage_4;
                            }
                        }
                        else
                        {
                            Stage = GiftStage.GiftStage_3;
                        }
                    }
                    else
                    {
                        Stage = GiftStage.GiftStage_2;
                    }
                }
                else
                {
                    Stage = GiftStage.GiftStage_1;
                }
            }
            else
            {
                Stage = GiftStage.GiftStage_0;
            }
        }

        public void CheatGiftTimer()
        {
        }
    }

    /// <summary>
    /// Reward contents for one opening, fixed at construction from the stage. Stage 1 gives 50
    /// coins and one random bonus. Stages 2 to 5 give 100, 500, 750 or 1000 coins with 1, 2, 3 or 5
    /// of all bonuses. Stage zero or any other value gives nothing.
    /// </summary>
    public class GiftReward
    {
        public GiftReward(GiftStage stage)
        {
            Coins = 0;
            AllBonuses = 0;
            Single = 0;
            Line = 0;
            Mixer = 0;

            switch (stage)
            {
                case GiftStage.GiftStage_1:
                    Coins += 50;
                    // The integer overload of Range excludes its upper bound, so 0, 1 or 2 is cast
                    // to BonusType. A value that matches none of the three cases leaves every
                    // single-bonus count at zero.
                    switch ((BonusType)UnityEngine.Random.Range(0, 3))
                    {
                        case BonusType.Single:
                            Single = 1;
                            break;

                        case BonusType.Line:
                            Line = 1;
                            break;

                        case BonusType.Mixer:
                            Mixer = 1;
                            break;
                    }

                    break;

                case GiftStage.GiftStage_2:
                    Coins += 100;
                    AllBonuses += 1;
                    break;

                case GiftStage.GiftStage_3:
                    Coins += 500;
                    AllBonuses = 2;
                    break;

                case GiftStage.GiftStage_4:
                    Coins += 750;
                    AllBonuses = 3;
                    break;

                case GiftStage.GiftStage_5:
                    Coins += 1000;
                    AllBonuses = 5;
                    break;
            }
        }

        public int Coins { get; private set; }

        public int AllBonuses { get; private set; }

        public int Single { get; private set; }

        public int Line { get; private set; }

        public int Mixer { get; private set; }
    }
}
