/*
 * Shows a treasure image on the board and, when it is collected, flies it to a task panel.
 * Initialize stores the treasure data and starts a coroutine that waits for treasure generators in
 * the field model and finds the one matching the data's coords. It then resets the image and, only
 * when this item sits on that generator's cell, picks the sprite and shows it once the game
 * controller reports the field initialized. CheckTask stores a callback and publishes a task
 * check. Fly then reparents the item and runs the fly animation; when the move tween ends, the
 * item is released to the items pool before the stored callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GameEvents = Events.GameEvents;
using Events.GameEvents;
using Game.Task;
using Game.Task.Signals;
using UnityEngine;
using Zenject;

public class Treasure : BaseItem, ITargetable {
    #region Fields

    /// <summary>
    /// Looked up by treasure type in CoInitialize; First throws if no entry matches the generator's
    /// type.
    /// </summary>
    [SerializeField] List<TreasureImageData> _imagesData = new List<TreasureImageData>();
    
    [SerializeField] tk2dSprite _imageSprite;

    [Inject] FieldRepository _fieldModel;
    [Inject] IItemsFactory _itemsPool;

    [Inject] AnimatedTaskItemStartedSignal.Trigger _animatedTaskItemStartedSignal;
    
    [Inject] readonly TaskView _view;
    [Inject] GameController _gameController;
    
    Action _onFlyCompleted;

    #endregion

    #region Properties

    public TreasureData TreasureData { get; private set; }

    #endregion

    #region Methods

    #region Override
    
    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType) {
        base.Initialize(coords, data, parent, initializationType);

        // The explicit cast throws InvalidCastException for data of any other type.
        TreasureData = (TreasureData) data;
        StartCoroutine(CoInitialize(coords));
    }
    
    #endregion

    #region IEnumerators

    IEnumerator CoInitialize(ItemCoords coords) {
        List<TreasureGenerator> generators;

        // The do-while always waits at least one frame and keeps polling every frame until the
        // field model returns one or more treasure generators.
        do {
            generators = _fieldModel.GetAllGenerators<TreasureGenerator>(GeneratorType.Treasure);
            yield return null;
        } while (generators.Count == 0);

        // Throws InvalidOperationException if no generator has the coords stored in the treasure
        // data.
        var generator = generators.First(i => i.Coords == TreasureData.TreasureCoords);

        var isRightCoords = generator.Coords == coords;

        // CoFly changes color, scale and rotation; these lines set them back so the image starts
        // hidden, white, unscaled and unrotated.
        _imageSprite.gameObject.SetActive(false);
        _imageSprite.color = Color.white;
        _imageSprite.transform.localScale = Vector3.one;
        _imageSprite.transform.localRotation = Quaternion.identity;

        // Treasures on any other cell keep the image hidden.
        if (isRightCoords) {
            _imageSprite.SetSprite(_imagesData.First(i => i.TreasureType == generator.TreasureTypeValue).SpriteName);

            var bounds = _imageSprite.CurrentSprite.GetBounds();
            
            // When the bounds are centered on the pivot, this puts the sprite's top-left corner at
            // (-35, 35). For example, extents (50, 20) put the center at (15, 15), and 15 - 50 =
            // -35, 15 + 20 = 35.
            _imageSprite.transform.localPosition = new Vector3(bounds.extents.x - 35, 35 - bounds.extents.y, _imageSprite.transform.localPosition.z);
            
            StartCoroutine(CoShowAfterFieldInitialization());
        }
    }

    IEnumerator CoShowAfterFieldInitialization() {
        while (!_gameController.IsFieldInitialized) {
            yield return null;
        }

        _imageSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Timeline from the start: fade in, grow to 1.3 and brighten from black to white over 0.3 s,
    /// then shrink to 0.8 and darken to black by 0.7 s. The image scales back to 1, starts a 12
    /// degree tilt at 0.9 s and the move at 1.1 s. At 1.4 s it starts shrinking and fading out and
    /// decreases the panel count; the move and the fade both end at 1.9 s.
    /// </summary>
    IEnumerator CoFly(Vector3 targetPosition, TaskPanelNode panelNode) {
        _imageSprite.color = new Color(0, 0, 0, 0);
        
        DOTween.ToAlpha(() => _imageSprite.color, x => _imageSprite.color = x, 1, 0.3f).SetEase(Ease.InOutCubic);
        _imageSprite.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic);

        // Tweens the red channel and writes it into all three color channels while keeping alpha,
        // so the image passes through greys.
        DOTween.To(() => _imageSprite.color.r, i =>
            _imageSprite.color = new Color(i, i, i, _imageSprite.color.a), 1, 0.3f);
        SoundController.Play(SoundType.plate_app);
        yield return new WaitForSeconds(0.3f);

        _imageSprite.transform.DOScale(0.8f, 0.4f).SetEase(Ease.OutCubic);
        DOTween.To(() => _imageSprite.color.r, i =>
            _imageSprite.color = new Color(i, i, i, _imageSprite.color.a), 0, 0.4f);
        
        yield return new WaitForSeconds(0.4f);
        
        _imageSprite.transform.DOScale(1, 0.4f).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(0.2f);

        _imageSprite.transform.DOLocalRotate(new Vector3(0f, 0f, 12f), 0.5f).SetEase(Ease.InCubic);
        yield return new WaitForSeconds(0.2f);

        _imageSprite.transform.DOMove(targetPosition, 0.8f).SetEase(Ease.OutQuad).OnComplete(OnMoveFinished);
        SoundController.Play(SoundType.plate_fly);
        yield return new WaitForSeconds(0.3f);

        _imageSprite.transform.DOScale(0.5f, 0.5f).SetEase(Ease.OutCubic);
        DOTween.ToAlpha(() => _imageSprite.color, x => _imageSprite.color = x, 0, 0.5f).SetEase(Ease.InOutCubic);
        
        // The panel count drops while the image is still in flight, before OnMoveFinished runs.
        panelNode.DecreaseCount();
    }
    #endregion

    #region ITargetable

    public override void Damage() {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void DamageAsNear() {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    /// <summary>
    /// The callback is kept until the fly move completes; a later call replaces it.
    /// </summary>
    public void CheckTask(Action onFlyCompleted) {
        _onFlyCompleted = onFlyCompleted;
        EventPublisher.Publish(new GameEvents.CheckTask(this));
    }

    public void Fly(TaskPanelNode panelNode) {
        transform.SetParent(_view.TaskParent);
        // After reparenting under the task parent, the local position is set again from the cell
        // coords and the scale is reset to 1.
        transform.localPosition = Coords.GetLocalPosition();
        transform.localScale = Vector3.one;
        
        // The target takes the panel node's world x and y but keeps this item's z.
        var targetPosition = new Vector3(panelNode.transform.position.x, panelNode.transform.position.y, transform.localPosition.z);

        StartCoroutine(CoFly(targetPosition, panelNode));
        _animatedTaskItemStartedSignal.Fire();
    }

    #endregion
    
    #region General
    
    void OnMoveFinished() {
        // The item goes back to the items pool before the callback runs, so the callback sees it
        // already released.
        _itemsPool.ReleaseItem(this);

        _onFlyCompleted?.Invoke();
    }

    #endregion

    #endregion

    #region DataStructures

    [Serializable]
    class TreasureImageData {
        public TreasureGenerator.TreasureType TreasureType;
        public string SpriteName;
    }

    #endregion
}
