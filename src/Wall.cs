/*
 * Draws a wall on one side of a cell, with an optional colored slot that a matching tile can fill.
 * Initialize resets the slot and visuals, chooses slot and tile sprites by the slot color, and
 * rotates the root and dust animation to the wall's side. CanInsertTile and InsertTile fill the
 * slot: the tile animation flies from the tile's position into the slot and glows, then the static
 * tile sprite replaces it before the caller's callback runs. Hide slides the wall out toward its
 * side, plays dust, and requests the item's release after the slide.
 */
using System;
using System.Collections;
using DG.Tweening;
using GameEvents = Events.GameEvents;
using UnityEngine;
using Zenject;

public class Wall : BaseItem {
    #region Fields

    [SerializeField] Transform _root;

    [SerializeField] tk2dSprite _slotSprite;
    [SerializeField] tk2dSprite _tileSprite;
    [SerializeField] tk2dSprite _upperSprite;
    [SerializeField] tk2dSpriteAnimator _tileAnimator;
    [SerializeField] tk2dSpriteAnimator _dustAnimator;
    /// <summary>
    /// Stays inactive until Hide turns it on and places it at the point the root slides to.
    /// </summary>
    [SerializeField] tk2dUIMask _mask;

    [Inject] IWallMechanic _wallMechanic;

    #endregion

    #region Properties

    public WallData WallData { get; private set; }
    /// <summary>
    /// Set the moment InsertTile starts, before the animation ends, so CanInsertTile rejects a
    /// second tile while the first is still flying.
    /// </summary>
    public bool SlotFilled { get; private set; }

    #endregion

    #region Methods

    #region Overrides

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType) {
        base.Initialize(coords, data, parent, initializationType);

        // The explicit cast throws InvalidCastException for data of any other type.
        WallData = (WallData) data;

        _mask.gameObject.SetActive(false);
        _dustAnimator.gameObject.SetActive(false);
        _slotSprite.gameObject.SetActive(true);
        // SlotFilled is cleared here, so a pooled wall that was filled before starts with an empty
        // slot.
        SlotFilled = false;
        // Always hides the tile sprite here, since SlotFilled was just cleared.
        _tileSprite.gameObject.SetActive(SlotFilled);

        switch (WallData.WallSlot) {
            // A wall whose slot is any shows neither the slot sprite nor the tile sprite.
            case ItemColor.any:
                _slotSprite.gameObject.SetActive(false);
                _tileSprite.gameObject.SetActive(false);
                break;
            
            case ItemColor.red:
                _slotSprite.SetSprite("WallSlotRed");
                _tileSprite.SetSprite("WallTileRed");
                break;
            
            case ItemColor.blue:
                _slotSprite.SetSprite("WallSlotBlue");
                _tileSprite.SetSprite("WallTileBlue");
                break;
            
            case ItemColor.green:
                _slotSprite.SetSprite("WallSlotGreen");
                _tileSprite.SetSprite("WallTileGreen");
                break;
            
            case ItemColor.yellow:
                _slotSprite.SetSprite("WallSlotYellow");
                _tileSprite.SetSprite("WallTileYellow");
                break;
            
            case ItemColor.orange:
                _slotSprite.SetSprite("WallSlotOrange");
                _tileSprite.SetSprite("WallTileOrange");
                break;
            
            case ItemColor.purple:
                _slotSprite.SetSprite("WallSlotPurple");
                _tileSprite.SetSprite("WallTilePurple");
                break;
            
            // Any color without a case throws, so every slot color used on walls needs a case
            // here.
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Bottom is the unrotated orientation; Top, Right and Left turn both the root and the dust
        // animation by 180, 90 and -90 degrees around z.
        switch (WallData.WallType) {
            case WallType.Bottom:
                _root.localRotation = Quaternion.identity;
                _dustAnimator.transform.localRotation = Quaternion.identity;
                break;
            
            case WallType.Top:
                // Every side sets the rotation, so a pooled wall never keeps the rotation it had
                // before.
                _root.localRotation = Quaternion.Euler(0, 0, 180f);
                _dustAnimator.transform.localRotation = Quaternion.Euler(0, 0, 180f);
                break;
            
            case WallType.Right:
                _root.localRotation = Quaternion.Euler(0, 0, 90);
                _dustAnimator.transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            
            case WallType.Left:
                _root.localRotation = Quaternion.Euler(0, 0, -90);
                _dustAnimator.transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public override void Damage() {
        EventPublisher.Publish(new GameEvents.ItemDamaged(this, false));
    }

    public override void DamageAsNear() {
        EventPublisher.Publish(new GameEvents.ItemDamaged(this, false));
    }

    #endregion

    /// <summary>
    /// Slides the wall off its cell and hands the item back for release; it reads WallData, so it
    /// is only valid after Initialize.
    /// </summary>
    public void Hide() {
        _mask.gameObject.SetActive(true);
        
        var localPosition = Vector3.zero;

        // The offset is 70 units toward the wall's own side at depth 1: Left gives (-70, 0, 1) and
        // Top gives (0, 70, 1).
        switch (WallData.WallType) {
            case WallType.Bottom:
                localPosition = new Vector3(0, -70, 1);
                break;
            
            case WallType.Top:
                localPosition = new Vector3(0, 70, 1);
                break;
            
            case WallType.Right:
                localPosition = new Vector3(70, 0, 1);
                break;
            
            case WallType.Left:
                localPosition = new Vector3(-70, 0, 1);
                break;
            
            default:
                throw new ArgumentOutOfRangeException();
        }

        _mask.transform.localPosition = localPosition;
        // Vector3.forward is (0, 0, 1), so the root starts at the cell center with the same depth
        // as the target offset and moves only in x or y.
        _root.transform.localPosition = Vector3.forward;

        SoundController.Play(SoundType.wall_stone);
        // InBack pulls slightly back before moving out; the dust animation starts only after the
        // slide ends.
        _root.transform.DOLocalMove(localPosition, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
            _dustAnimator.gameObject.SetActive(true);
            _dustAnimator.Play("Dust");
        });
        
        // The 0.5 delay matches the slide duration above.
        EventPublisher.Publish(new GameEvents.ReleaseItem(this, 0.5f));
    }

    public void EnableUpperGraphics() {
        _upperSprite.gameObject.SetActive(true);
    }

    public bool CanInsertTile(Tile tile) {
        // Needs an empty slot and a tile color equal to the slot color.
        return !SlotFilled && WallData.WallSlot == tile.Color;
    }

    /// <summary>
    /// The slot counts as filled at once, while the callback runs only after the 2.1 s animation in
    /// CoFly.
    /// </summary>
    public void InsertTile(Tile tile, Action onCompleted) {
        SlotFilled = true;

        StartCoroutine(CoFly(tile, onCompleted));
    }

    IEnumerator CoFly(Tile tile, Action onCompleted) {
        var tileAnimatorTransform = _tileAnimator.transform;
        tileAnimatorTransform.gameObject.SetActive(true);

        // Starts the animator at the tile's world position, then sets its local z to -0.2, which
        // the later move keeps.
        tileAnimatorTransform.position = tile.transform.position;
        tileAnimatorTransform.localPosition = new Vector3(tileAnimatorTransform.localPosition.x,
                                           tileAnimatorTransform.localPosition.y, -0.2f);

        // The color is read once up front, so the spawn and glow clips use the same color even if
        // the tile changes afterwards.
        var color = tile.Color;

        _tileAnimator.Play(GetSpawnAnimationName(color));
        SoundController.Play(SoundType.wall_app_slot);
        // Timeline: spawn clip 0.8 s, slide to the slot center (0, 0) over 0.5 s, then glow clip
        // 0.8 s. These wait times, not animation events, decide when each step starts.
        yield return new WaitForSeconds(0.8f);

        tileAnimatorTransform.DOLocalMove(new Vector3(0, 0, -0.2f),
            0.5f);
        
        yield return new WaitForSeconds(0.5f);

        _tileAnimator.Play(GetGlowAnimationName(color));
        yield return new WaitForSeconds(0.8f);

        // Swaps the animator for the static tile sprite that Initialize set for this slot color,
        // so the filled slot stays visible after the animation.
        _tileAnimator.gameObject.SetActive(false);
        _tileSprite.gameObject.SetActive(true);
        onCompleted?.Invoke();
    }

    /// <summary>
    /// Maps the six tile colors to spawn clip names; any other color, including any, throws.
    /// </summary>
    string GetSpawnAnimationName(ItemColor color) {
        switch (color) {
            case ItemColor.red:
                return "WallTileRedSpawn";

            case ItemColor.blue:
                return "WallTileBlueSpawn";

            case ItemColor.green:
                return "WallTileGreenSpawn";

            case ItemColor.yellow:
                return "WallTileYellowSpawn";

            case ItemColor.orange:
                return "WallTileOrangeSpawn";

            case ItemColor.purple:
                return "WallTilePurpleSpawn";

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Uses the same color mapping as GetSpawnAnimationName, but for the glow clip; other colors
    /// throw.
    /// </summary>
    string GetGlowAnimationName (ItemColor color) {
        switch (color) {
            case ItemColor.red:
                return "WallTileRedGlow";

            case ItemColor.blue:
                return "WallTileBlueGlow";

            case ItemColor.green:
                return "WallTileGreenGlow";

            case ItemColor.yellow:
                return "WallTileYellowGlow";

            case ItemColor.orange:
                return "WallTileOrangeGlow";

            case ItemColor.purple:
                return "WallTilePurpleGlow";

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    #endregion
}
