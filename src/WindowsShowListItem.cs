/*
 * A button that opens one window type when clicked, filling in random or fixed parameters for the
 * window types that need them. OnEnable caches its components once and subscribes Click. OnDisable
 * unsubscribes, so re-enabling the button does not stack handlers.
 */
using System.Collections.Generic;
using tk2dUI;
using UnityEngine;
using Windows;

public class WindowsShowListItem : MonoBehaviour
{
    public ITaskModel taskModel;
    public IWindowsController WindowsController;

    private bool clicked;

    private UIStateController stateController;
    private WindowType _type;
    private tk2dUIItem item;
    private TextMeshController tmc;
    private bool initNeeded = true;

    /// <summary>
    /// The setter writes the label through the TextMeshController cached in OnEnable, so it must
    /// run after the object has first been enabled. It also renames the object from SetText's
    /// result plus "_Btn".
    /// </summary>
    public WindowType Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
            gameObject.name = tmc.SetText(value.ToString()) + "_Btn";
        }
    }

    private void Start()
    {
        stateController.State = UIElementState.Active;

        clicked = false;
    }

    private void OnEnable()
    {
        if (initNeeded)
        {
            stateController = GetComponent<UIStateController>();
            tmc = GetComponentInChildren<TextMeshController>();
            item = GetComponent<tk2dUIItem>();
            initNeeded = false;
        }

        item.OnClickUIItem += Click;
    }

    private void Click(tk2dUIItem obj)
    {
        if (!clicked)
        {
            BaseWindowParams winParams = null;
            switch (Type)
            {
                case WindowType.BuyBonus:
                    // Random.value lies in [0, 1], and scaling by 2.97 before truncating keeps the
                    // index within 0..2; for example, 1.0 gives 2.
                    winParams = new BuyBonusWindowParams((BonusType)(int)(Random.value * 3 * 0.99), null);
                    break;
                case WindowType.BuyLives:
                    winParams = new BuyLivesWindowParams(LivesWindowCallReason.LivesButtonClick);
                    break;
                case WindowType.BuyMoves:
                    break;
                case WindowType.DailyBonus:
                    // Same scaling over the gift table: with 7 entries, a value of 1.0 gives 6.93,
                    // which truncates to 6.
                    winParams = new DailyBonusWindowParams((int)(Random.value * Constants.EVERYDAY_GIFTS.Length * 0.99));
                    break;
                case WindowType.LevelDefeat:
                    List<LevelTarget> targets = new List<LevelTarget>();
                    // Random.Range(1, 3) yields 1 or 2 targets, colored with the enum values 1 and
                    // 2.
                    for (int i = 0, cnt = Random.Range(1, 3); i < cnt; i++)
                    {
                        targets.Add(new LevelTarget(TaskType.Tile, ((ItemColor)(i + 1)).ToString(), 42, string.Empty, false));
                    }
                    winParams = new LevelDefeatWindowParams(LevelDefeatCallReason.FromExit, targets);
                    break;
                case WindowType.Offer:
                    winParams = new OfferWindowParams((OfferType)(int)(Random.value * 3 * 0.99), null, ActionWindowCallReason.LevelClick);
                    break;
            }

            // Types without parameters, BuyMoves included, open through the parameterless
            // overload.
            if (winParams == null)
            {
                WindowsController.OpenWindow(Type);
            }
            else
            {
                WindowsController.OpenWindow(Type, winParams);
            }
        }
    }

    private void OnDisable()
    {
        item.OnClickUIItem -= Click;
    }
}
