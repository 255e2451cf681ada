/*
 * Runs the in-game bonus panel: it shows per-bonus counts and availability, lets the player pick
 * one bonus, and applies it to a tapped item. _selectedBonus holds the selection, and
 * BonusType.Count means none is selected. SelectBonus sets it, UnselectBonus clears it, and
 * UseBonusOnItem charges the bonus and starts a coroutine that reads the selection, clears it,
 * then runs the effect. The Single and Line effects build a CombinationsContainer for the destroy
 * controller, while Mixer reshuffles the field behind a fading overlay. _isBonusUsing stays true
 * from the charge until that coroutine returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class BonusesController : IBonusesController, IInitializable, IDisposable {
    private readonly BonusesView _view;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly GameController _gameController;
    private readonly FieldRepository _fieldRepository;
    private readonly ItemsPriority _itemsPriority;
    private readonly IMixFieldController _mixFieldController;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IWindowsController _windowsController;
    private readonly IAnalyticsController _analyticsController;
    private readonly HintController _hintController;

    private bool _isBonusUsing;
    private GameParams _gameParams;
    
    /// <summary>
    /// BonusType.Count serves as the "nothing selected" marker; IsBonusSelected and UnselectBonus
    /// rely on it.
    /// </summary>
    private BonusType _selectedBonus = BonusType.Count;

    public BonusesController(
        BonusesView view,
        IItemsDestroyController itemsDestroyController,
        GameController gameController,
        FieldRepository fieldRepository,
        ItemsPriority itemsPriority,
        IMixFieldController mixFieldController,
        SceneParamsRepository sceneParamsRepository,
        IWindowsController windowsController,
        IAnalyticsController analyticsController,
        HintController hintController) {
        _view = view;
        _itemsDestroyController = itemsDestroyController;
        _gameController = gameController;
        _fieldRepository = fieldRepository;
        _itemsPriority = itemsPriority;
        _mixFieldController = mixFieldController;
        _sceneParamsRepository = sceneParamsRepository;
        _windowsController = windowsController;
        _analyticsController = analyticsController;
        _hintController = hintController;
    }

    public void Initialize() {
        // Read first, because IsBonusesUnavailable and IsBonusesFree dereference _gameParams, both
        // in the loop below and later in SelectBonus and UseBonusOnItem.
        _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.SelectBonusWhenBonusClicked>();
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.UnselectBonusWhenCancelButtonClicked>();
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.HandleFocusBonus>();

        // Both animators share one handler that only hides the finished animator's object, so each
        // effect can reuse its animator next time.
        _view.SingleBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;
        _view.LineBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;

        // Every bonus slot gets the same availability state, since it depends only on season and
        // level, not on the bonus type.
        foreach (var bonusData in _view.BonusesData) {
            bonusData.AvailableGroup.SetActive(!IsBonusesUnavailable);
            bonusData.UnavailableGroup.SetActive(IsBonusesUnavailable);
            
            bonusData.CountText.SetText(UserDataHolder.GetBonus(bonusData.BonusType).ToString());
            bonusData.UnavailableText.SetText(string.Format(LanguageController.GetText(LangElement.GameFieldBonusDisabledLabel), 3));
        }
    }
    
    public void Dispose() {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.SelectBonusWhenBonusClicked>();
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.UnselectBonusWhenCancelButtonClicked>();
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.HandleFocusBonus>();
    }

    public bool IsBonusSelected => _selectedBonus != BonusType.Count;

    public bool IsBonusUsing => _isBonusUsing;

    public void FocusBonus(BonusType bonusType) {
        // The focused bonus is moved to Z = -100 and every other one is reset to Z = 0, so calling
        // this again with another type moves the focus rather than adding to it.
        _view.BonusesData.ForEach(c => c.AvailableGroup.transform.parent.localPosition = c.AvailableGroup.transform.parent.localPosition.SetZ(c.BonusType != bonusType ? 0 : -100));
    }

    public void SelectBonus(BonusType bonusType) {
        // With zero stock and no free level, the buy window opens instead and the selection is
        // left unchanged; buying does not select the bonus afterwards.
        if (UserDataHolder.GetBonus(bonusType) == 0 && !IsBonusesFree) {
            _windowsController.OpenWindow(WindowType.BuyBonus, new Windows.BuyBonusWindowParams(bonusType, OnBuyBonusWindowClosed));
            return;
        }
        
        _selectedBonus = bonusType;
        
        _view.BonusesGroup.SetActive(false);
        _view.DescriptionGroup.SetActive(true);

        var bonusData = _view.GetBonusData(bonusType);
        _view.DescriptionSprite.SetSprite(bonusData.SpriteName);
        _view.DescriptionText.SetText(bonusData.DescriptionElement);
        
        _gameController.ShowMenuButtons(false);
        EventPublisher.Publish(new Events.GameEvents.PlayerSelectedBonus());
    }

    public void UnselectBonus() {
        _view.BonusesGroup.SetActive(true);
        _view.DescriptionGroup.SetActive(false);
        
        _selectedBonus = BonusType.Count;
        
        _gameController.ShowMenuButtons(true);
    }

    public void UseBonusOnItem(BaseItem item, Action callback) {
        _hintController.StopHint();
        
        // On the free level nothing is charged or reported, so the stored count stays the same.
        if (!IsBonusesFree) {
            _analyticsController.SendUseBonusEvent(_selectedBonus);
            UserDataHolder.UseBonus(_selectedBonus);
            _view.GetBonusData(_selectedBonus).CountText.SetText(UserDataHolder.GetBonus(_selectedBonus).ToString());
        }
        EventPublisher.Publish(new Events.GameEvents.PlayerUsedBonus());
        // Set before the coroutine starts; it is cleared only at the end of UseBonusCoroutine.
        _isBonusUsing = true;
        _view.StartCoroutine(UseBonusCoroutine(item, callback));
    }

    /// <summary>
    /// True for season 0, levels 0 and 1. For example, Season 0 with Level 1 is unavailable, and
    /// Season 1 with Level 1 is available.
    /// </summary>
    private bool IsBonusesUnavailable => _gameParams.Season == 0 && _gameParams.Level < 2;
    
    /// <summary>
    /// Only season 0, level 2 qualifies, so level 3 of season 0 already charges the stock.
    /// </summary>
    private bool IsBonusesFree => _gameParams.Season == 0 && _gameParams.Level == 2;
    
    /// <summary>
    /// Refreshes every count label, not just the bought one, and does nothing when the window
    /// closes without a purchase.
    /// </summary>
    private void OnBuyBonusWindowClosed(bool isPurchased) {
        if (!isPurchased) {
            return;
        }
        
        _view.BonusesData.ForEach(c => c.CountText.SetText(UserDataHolder.GetBonus(c.BonusType).ToString()));
    }

    private IEnumerator UseBonusCoroutine(BaseItem item, Action callback) {
        // The type is copied before UnselectBonus resets _selectedBonus to Count; switching on the
        // field afterwards would match no case.
        var bonusType = _selectedBonus;
        UnselectBonus();
        
        switch (bonusType) {
            case BonusType.Single:
                yield return _view.StartCoroutine(UseSingleBonus(item, callback)); 
                break;
            case BonusType.Line:
                // Not awaited, so for Line the flag clears right after destruction is started
                // rather than when it ends.
                UseLineBonus(item, callback);
                break;
            case BonusType.Mixer:
                yield return _view.StartCoroutine(UseMixerBonus(callback)); 
                break;
        }
        
        _isBonusUsing = false;
    }

    private IEnumerator UseMixerBonus(Action callback) {
        SoundController.Play(SoundType.g_bonus_wind);
        
        _view.MixerBonusSprite.gameObject.SetActive(true);
        // Alpha is forced to 0 first so the fade-in always starts from transparent, even if an
        // earlier fade did not finish.
        _view.MixerBonusSprite.color = new Color(_view.MixerBonusSprite.color.r, _view.MixerBonusSprite.color.g, _view.MixerBonusSprite.color.b, 0);
        DOTween.ToAlpha(() => _view.MixerBonusSprite.color,
                x => { _view.MixerBonusSprite.color = x; },
                1, 0.2f)
            .SetEase(Ease.InOutCubic);
        
        // The shuffle starts while the overlay fades in; the callback is handed to the mix
        // controller, not run here.
        _mixFieldController.MixField(callback);
        
        // The 0.4 s hold plus the 0.5 s fade-out and wait keep the overlay up about 0.9 s in total
        // before it is hidden.
        yield return new WaitForSeconds(0.4f);

        DOTween.ToAlpha(() => _view.MixerBonusSprite.color,
                x => { _view.MixerBonusSprite.color = x; },
                0, 0.5f)
            .SetEase(Ease.InOutCubic);
        
        yield return new WaitForSeconds(0.5f);
        
        _view.MixerBonusSprite.gameObject.SetActive(false);
    }
    
    private void UseLineBonus(BaseItem item, Action callback) {
        SoundController.Play(SoundType.g_bonus_lightning);
        
        var combinationsContainer = new CombinationsContainer();
        var combinationInfo = new CombinationInfo();
        combinationInfo.Items = GetVerticalLine(item);
        combinationsContainer.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);
        _view.StartCoroutine(_itemsDestroyController.Destroy(combinationsContainer, callback));

        // Only X follows the item, so the line animation keeps its own Y and Z.
        _view.LineBonusAnimator.transform.position = _view.LineBonusAnimator.transform.position.SetX(item.transform.position.x);
        _view.LineBonusAnimator.gameObject.SetActive(true);
        _view.LineBonusAnimator.Play();
    }

    private List<BaseItem> GetVerticalLine(BaseItem item) {
        var items = new List<BaseItem>();
        var i = item.Coords.I;
        for (var j = 0; j < Constants.FIELD_SIZE; j++) {
            var cell = _fieldRepository.GetCell(i, j);
            // Cells without an item, or cells for which IsAnyHole() is true, are skipped, so the
            // list can be shorter than FIELD_SIZE.
            if (cell.Item == null || cell.IsAnyHole()) {
                continue;
            }
            items.Add(cell.Item);
        }
        return items;
    }

    private IEnumerator UseSingleBonus(BaseItem item, Action callback) {
        SoundController.Play(SoundType.g_bonus_snowball);
        
        var combinationsContainer = new CombinationsContainer();
        var combinationInfo = new CombinationInfo();
        combinationInfo.Items.Add(item);
        // One item is registered under CombinationType.Other rather than a bonus-specific type.
        combinationsContainer.AddCombinationInfo(CombinationType.Other, combinationInfo);
        _view.SingleBonusAnimator.transform.position = item.transform.position + _view.SingleBonusOffset;
        _view.SingleBonusAnimator.gameObject.SetActive(true);
        _view.SingleBonusAnimator.Play();
        
        // Destruction is held back 0.45 s after the animation starts; the coroutine then ends
        // without waiting for the destroy coroutine itself.
        yield return new WaitForSeconds(0.45f);
        
        _view.StartCoroutine(_itemsDestroyController.Destroy(combinationsContainer, callback));
    }
    
    private void OnBonusAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        animator.gameObject.SetActive(false);
    }
}
