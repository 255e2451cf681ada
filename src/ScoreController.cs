/*
 * Keeps the level score and reflects it in the view. The Score setter lights stars, plays a sound
 * for each newly crossed threshold, updates the text and tweens the progress bar. Points come from
 * per-item tables or a fixed per-move bonus. Item points are also pooled by board position for a
 * moment and shown as floating digits, which are taken from and returned to the digits factory.
 * Initialize must run before any score change, because the setter reads the game params and level
 * task that it loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

using Zenject;

public class ScoreController : IScoreController, IInitializable
{
    private readonly ScoreView _view;
    private readonly ScoreDigitsFactory _digitsFactory;
    private readonly FieldGenerator _fieldGenerator;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly ITaskModel _taskModel;
    private readonly List<ValueData> _valuesData = new List<ValueData>();
    private int _score;
    private TaskData _task;
    /// <summary>
    /// Set once the bar is full; after that, AnimateProgressBar stops tweening.
    /// </summary>
    private bool _isMaxProgressBar;
    private GameParams _gameParams;

    public ScoreController(
        ScoreView view,
        ScoreDigitsFactory digitsFactory,
        FieldGenerator fieldGenerator,
        SceneParamsRepository sceneParamsRepository,
        ITaskModel taskModel)
    {
        _view = view;
        _digitsFactory = digitsFactory;
        _fieldGenerator = fieldGenerator;
        _sceneParamsRepository = sceneParamsRepository;
        _taskModel = taskModel;
    }

    public void Initialize()
    {
        _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

        _view.NormalLevelGroup.SetActive(_gameParams.LevelType == LevelType.Normal);

        _task = _fieldGenerator.LevelData.Task;
        Score = 0;
    }

    public int Score
    {
        get
        {
            return _score;
        }

        set
        {
            // UpdateStars runs before _score is assigned, so it can compare the old and new scores
            // and play each star sound only on the update that crosses its threshold.
            UpdateStars(value);
            _score = value;
            _view.ScoreText.SetText(_score.ToString());
            AnimateProgressBar();
        }
    }

    public void AddPointsForItem(BaseItem item)
    {
        int points = this.GetPointsForItem(item);
        // Score is set even for zero points, which still reruns the star and bar update; only the
        // floating digits are skipped.
        Score += points;

        if (points == 0)
        {
            return;
        }

        SavePointsForPositionAndStartAnimation(points, item);
    }

    public void AddPointsForMove()
    {
        int points = 5000;
        Score += points;
    }

    private void SavePointsForPositionAndStartAnimation(int points, BaseItem item)
    {
        // Points that land within 5 units, in x and y, of a pending entry are merged into it; e.g.
        // 100 points at (10, 20) and 100 at (12, 23) within the same wait show as one 200.
        ValueData valueForPosition = _valuesData.FirstOrDefault(c => this.IsCombine(item.transform.position, c.Position));

        if (valueForPosition != null)
        {
            valueForPosition.Value += points;
        }
        else
        {
            _valuesData.Add(new ValueData
            {
                Position = item.transform.position,
                Value = points
            });

            // Only a new entry starts a coroutine; later merges just raise its Value before the
            // digits read it.
            _view.StartCoroutine(WaitAndStartDigitsAnimation(_valuesData[_valuesData.Count - 1]));
        }
    }

    private IEnumerator WaitAndStartDigitsAnimation(ValueData valueData)
    {
        // The short wait lets other items cleared in the same burst merge into this entry first.
        yield return new WaitForSeconds(0.01f);

        ScoreDigits digits = _digitsFactory.GetInstance();
        digits.transform.position = valueData.Position.AddZ(-70);
        digits.SetDataAndAnimate(valueData.Value, this.OnDigitsAnimationFinished);

        // Removing the entry after spawning makes later points at the same spot start a new
        // floating number.
        _valuesData.Remove(valueData);
    }

    private bool IsCombine(Vector3 itemPosition, Vector3 position)
    {
        var combineOffset = 5f;
        Vector3 vectorBetween = itemPosition - position;
        // Z is ignored and the bounds are strict, so a gap of exactly 5 units in x or y does not
        // combine.
        return Mathf.Abs(vectorBetween.x) < combineOffset && Mathf.Abs(vectorBetween.y) < combineOffset;
    }

    private void AnimateProgressBar()
    {
        if (_isMaxProgressBar)
        {
            return;
        }

        Vector2 dimensions = _view.ProgressBarSprite.dimensions;
        float targetLenght = 0;

        if (_gameParams.LevelType == LevelType.Normal)
        {
            // Piecewise linear fill: each band maps scores between two thresholds onto the bar
            // lengths between them. E.g. with Bronze 1000, Silver 3000 and bar lengths 100 and
            // 200, a score of 2000 gives 100 + 1000 / 2000 × 100 = 150. A band whose two
            // thresholds are equal is never entered, so its division never runs.
            if (_score < _task.Bronze)
            {
                targetLenght = (float)_score / _task.Bronze * _view.BronzeProgressBarLength;
            }
            else if (_score < _task.Silver)
            {
                targetLenght = _view.BronzeProgressBarLength + (float)(_score - _task.Bronze) / (_task.Silver - _task.Bronze)
                    * (_view.SilverProgressBarLength - _view.BronzeProgressBarLength);
            }
            else if (_score < _task.Gold)
            {
                targetLenght = _view.SilverProgressBarLength + (float)(_score - _task.Silver) / (_task.Gold - _task.Silver)
                    * (_view.GoldProgressBarLength - _view.SilverProgressBarLength);
            }
            else if (Score >= _task.Gold)
            {
                targetLenght = _view.GoldProgressBarLength;
                _isMaxProgressBar = true;
            }
        }
        else
        {
            // Non-normal levels have a single threshold, Bronze, which fills the whole gold-length
            // bar.
            if (_score < _task.Bronze)
            {
                targetLenght = (float)_score / _task.Bronze * _view.GoldProgressBarLength;
            }
            else
            {
                targetLenght = _view.GoldProgressBarLength;
                _isMaxProgressBar = true;
            }
        }

        // Clamps the bar so it never drops below its minimum length, even at a score of zero.
        targetLenght = Mathf.Max(targetLenght, _view.ProgressBarMinLength);

        DOTween.To(() => _view.ProgressBarSprite.dimensions, (c) => _view.ProgressBarSprite.dimensions = c, new Vector2(targetLenght, dimensions.y), 0.3F).SetEase(Ease.InOutCubic);
        // The glow tracks the bar 9 units shorter and uses the bar's height as read before the
        // tween.
        DOTween.To(() => _view.ProgressBarGlowSprite.dimensions, (c) => _view.ProgressBarGlowSprite.dimensions = c, new Vector2(targetLenght - 9, dimensions.y), 0.3F).SetEase(Ease.InOutCubic);
    }

    private void UpdateStars(int newScore)
    {
        // Normal levels light the bronze, silver and gold stars separately; a jump across several
        // thresholds at once plays each matching sound in the same update.
        if (_gameParams.LevelType == LevelType.Normal)
        {
            _view.BronzeStar.SetSprite(newScore < _task.Bronze ? _view.Star_disabled : _view.Star_enabled);
            _view.SilverStar.SetSprite(newScore < _task.Silver ? _view.Star_disabled : _view.Star_enabled);
            _view.GoldStar.SetSprite(newScore < _task.Gold ? _view.Star_disabled : _view.Star_enabled);

            if (newScore >= _task.Bronze && _score < _task.Bronze)
            {
                SoundController.Play(SoundType.w_level_star1);
            }

            if (newScore >= _task.Silver && _score < _task.Silver)
            {
                SoundController.Play(SoundType.w_level_star2);
            }

            if (newScore >= _task.Gold && _score < _task.Gold)
            {
                SoundController.Play(SoundType.w_level_star3);
            }
        }
        else
        {
            // Other level types use only the gold star, to show that Bronze has been reached.
            if (newScore >= _task.Bronze)
            {
                _view.GoldStar.SetSprite(_view.Star_enabled);
            }
            else
            {
                _view.GoldStar.SetSprite(_view.Star_disabled);
            }
        }
    }

    void OnDigitsAnimationFinished(ScoreDigits digits)
    {
        // Callback given to each digits object; it hands the object back to the factory it came
        // from.
        _digitsFactory.ReleaseInstance(digits);
    }

    int GetPointsForItem(BaseItem item)
    {
        switch (item.ItemType)
        {
            case ItemType.Tile:
                // Finds the Tile targets still open for this tile's color. A match pays the target
                // points unless the tile is SuperLong, which falls through to super-type scoring.
                List<LevelTarget> targets = _taskModel.CurrentTargets.Where(c => c.Type == TaskType.Tile && c.Quantity > 0 && (c as ColoredLevelTarget).Color == item.GetColorableProperty().Color).ToList();

                bool combineCross = targets.Count > 0 && item.GetSuperableProperty().SuperType != SuperType.SuperLong;
                if (combineCross)
                {
                    return Constants.TILE_TARGET_POINTS;
                }

                return this.GetPointsForSuperType(item.GetSuperableProperty().SuperType);
            case ItemType.Yeti:
                Yeti yeti = item as Yeti;

                // Yeti types other than Regular and Chief break out of the switch and score 0.
                switch (yeti.Data.Type)
                {
                    case YetiType.Regular:
                        return 500;
                    case YetiType.Chief:
                        return 1000;
                }

                break;
            case ItemType.Box:
                return 0;
            case ItemType.Ice:
                return 1000;
            case ItemType.Bird:
                return 1000;
            case ItemType.DownItem:
                return Constants.DOWN_POINTS;
            case ItemType.Wreath:
                return 5000;
            case ItemType.Elf:
                return 2000;
            case ItemType.Diamond:
                return 1000;
            case ItemType.Petard:
                return Constants.PETARD_POINTS;
            case ItemType.Spirit:
                return Constants.SPIRIT_POINTS;
            case ItemType.Cookie:
                return Constants.COOKIE_POINTS;
            case ItemType.Snow:
                return Constants.SNOW_POINTS;
            case ItemType.Sweet:
                return Constants.SWEET_LAYER_POINTS;
            case ItemType.ElfGirl:
                return Constants.ELF_GIRL_POINTS;
            case ItemType.Garland:
                return 1000;
            case ItemType.Blizzard:
                return 200;
            case ItemType.StoneEater:
                return 0;
            case ItemType.Treasure:
                return 1000;

            default:
                // Unlisted item types log an error and score 0.
                Debug.LogError("No implementation for " + item.ItemType);
                break;
        }

        return 0;
    }

    int GetPointsForSuperType(SuperType superType)
    {
        switch (superType)
        {
            case SuperType.Simple:
                return Constants.TILE_POINTS;
            case SuperType.LongHorizontal:
            case SuperType.LongVertical:
            case SuperType.Cross:
                return 100;
            case SuperType.SuperLong:
                return Constants.SUPER_LONG_POINTS;
        }

        // Super types that are not listed score 0.
        return 0;
    }

    /// <summary>
    /// A pending floating number: the first item's position and the points merged into it so far.
    /// </summary>
    [Serializable]
    private class ValueData
    {
        public Vector3 Position;
        public int Value;
    }
}
