/*
 * Builds analytics events for game, purchase, social, ad and system actions and hands each one to
 * a list of analytics workers. Each public Send method gets a fresh AnalyticsEvent from the
 * Zenject instantiator, fills in its ids, names, labels and numeric slots, and calls SendEvent.
 * SendEvent first stamps shared device, app, environment and social-profile metadata through
 * AddEvaTrackerMetadata, then passes the same object to every worker. Initialize must run before
 * any send, because it creates the worker list, calls Adjust's launch method when a token is
 * configured, reads device ids and fixes the install time. Sequence counters for inner and outer
 * transactions, bonus uses, virality, games, tries and event ids live in PlayerPrefs, so they
 * persist across launches and are shared by every method that reads or advances them.
 */
using System;
using System.Collections.Generic;
using Payment;
using UnityEngine;
using UnityEngine.Advertisements;
using Windows;
using Tree;
using Zenject;

/// <summary>
/// Bound through Zenject as IInitializable, so the container calls Initialize after construction.
/// The constructor only stores dependencies; no event can be sent until Initialize has built the
/// worker list.
/// </summary>
public class AnalyticsController : IAnalyticsController, IInitializable
{
    /// <summary>
    /// PlayerPrefs keys for the persistent counters. Each counter getter below checks HasKey and
    /// falls back to 0, so a missing key behaves like a counter that has never been advanced.
    /// </summary>
    private const string EVENT_ID_KEY = "event_id";
    private const string GAMES_COUNT_KEY = "games_count";
    private const string NORMAL_TRIES_KEY = "normal_tries";
    private const string JAR_TRIES_KEY = "jar_tries";
    private const string TIME_TRIES_KEY = "time_tries";
    private const string INNER_TRANSACTION_ID_KEY = "inner_transaction_id";
    private const string OUT_TRANSACTION_ID_KEY = "out_transaction_id";
    private const string BONUS_USES_ID_KEY = "bonuses_uses_id";
    private const string VIRAL_ID_KEY = "viral_id";
    /// <summary>
    /// Holds the first-launch timestamp as a formatted string; once written it is only read back,
    /// so it keeps the time of the first Initialize on this device.
    /// </summary>
    private const string INSTALL_TIME_KEY = "install_time";

    /// <summary>
    /// Source of SDK tokens, app ids, bundle version strings and the sandbox and test flags read by
    /// Initialize and AddEvaTrackerMetadata.
    /// </summary>
    private readonly AnalyticsView _view;
    private readonly DeviceIdBridge _idBridge;
    private readonly IScenesController _scenesController;
    private readonly IPaymentController _paymentController;
    private readonly IShopController _shopController;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IInstantiator _instantiator;
    /// <summary>
    /// Stays null until Initialize runs; SendEvent iterates it directly, so a send before
    /// Initialize throws a NullReferenceException.
    /// </summary>
    private List<IAnalyticsWorker> _workers;

    /// <summary>
    /// Read once in Initialize and copied onto every event as android_id.
    /// </summary>
    private string android_id;
    /// <summary>
    /// Set only by the OnDeviceIdToken callback. While it is null or empty, AddEvaTrackerMetadata
    /// falls back to SystemInfo.deviceUniqueIdentifier.
    /// </summary>
    private string device_id;
    private string install_time;

    /// <summary>
    /// Null until AddSocialData is called; AddEvaTrackerMetadata adds the uid, friend counts and
    /// profile fields only when this is set.
    /// </summary>
    private SocialProfile _profile;
    private int app_friends;
    private int inv_friends;
    /// <summary>
    /// Sum of the in-app and invitable counts, computed once in AddSocialData rather than on every
    /// event.
    /// </summary>
    private int all_friends;
    /// <summary>
    /// Remembered by SendClickBuyEvent so the later successful or canceled transaction events can
    /// report the same item and reason; until the first click they hold the enum types' default
    /// values.
    /// </summary>
    private TransactionItem _lastPurchaseItem;
    private TransactionCallReason _lastPurchaseReason;
    private readonly TreeDecorDataView _treeDataView;

    public AnalyticsController(AnalyticsView view, DeviceIdBridge idBridge, IScenesController scenesController,
        IPaymentController paymentController, IShopController shopController, SceneParamsRepository sceneParamsRepository,
        IInstantiator instantiator, TreeDecorDataView treeDataView)
    {
        _view = view;
        _idBridge = idBridge;
        _scenesController = scenesController;
        _paymentController = paymentController;
        _shopController = shopController;
        _sceneParamsRepository = sceneParamsRepository;
        _instantiator = instantiator;
        _treeDataView = treeDataView;
        // Every construction overwrites the static Instance, so it points to the most recently
        // created controller.
        Instance = this;
    }

    public static AnalyticsController Instance { get; private set; }

    public void Initialize()
    {
        // Registers handlers for auth-platform and task-data requests, which are published from
        // AddEvaTrackerMetadata and the individual send methods.
        EventSubscriptions.Add<EventHandlers.WriteAuthPlatform>();
        EventSubscriptions.Add<EventHandlers.WriteTaskData>();

        _workers = new List<IAnalyticsWorker>();
        // Collects the app id for the custom worker alongside the Adjust token chosen below.
        var customInitData = new CustomWorkerAnalyticsInitData();

        string token = string.Empty;
        // Any platform other than Android, the editor included, takes the iOS token and app id.
        if (Application.platform == RuntimePlatform.Android)
        {
            token = _view.AdjustAndroidToken;
            customInitData.analyticsID = _view.AndroidAppId;
        }
        else
        {
            token = _view.AdjsutIosToken;
            customInitData.analyticsID = _view.IOSAppId;
        }
        // An empty token skips the Adjust launch call entirely; the custom worker is still added
        // and events still flow.
        if (!string.IsNullOrEmpty(token))
        {
            // Sandbox mode launches Adjust in its sandbox environment with Info logging and the
            // trailing flag true; otherwise production with Warn logging and the flag false.
            if (_view.IsSandbox)
            {
                Adjust.appDidLaunch(token,
                    com.adjust.sdk.AdjustUtil.AdjustEnvironment.Sandbox, com.adjust.sdk.AdjustUtil.LogLevel.Info, true);
            }
            else
            {
                Adjust.appDidLaunch(token,
                    com.adjust.sdk.AdjustUtil.AdjustEnvironment.Production, com.adjust.sdk.AdjustUtil.LogLevel.Warn, false);
            }
        }

        // The custom worker is the only entry added here, so every SendEvent currently reaches
        // that one worker.
        _workers.Add(new CustomAnalyticsWorker(customInitData));

        // The bridge is initialised before the Android id is read and before the device id request
        // is started.
        _idBridge.Init();
        android_id = _idBridge.GetAndroidID();
        // The device id arrives through OnDeviceIdToken; events sent before the callback fires
        // carry the fallback identifier instead.
        _idBridge.Getidfv_gadid(OnDeviceIdToken);

        // The install time is written only when the key is missing, so later launches reuse the
        // stored string. It uses local time, formatted like 2020.01.31 14:05:09 with a 24-hour
        // clock.
        if (!PlayerPrefs.HasKey(INSTALL_TIME_KEY))
        {
            install_time = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
            PlayerPrefs.SetString(INSTALL_TIME_KEY, install_time);
        }
        else
        {
            install_time = PlayerPrefs.GetString(INSTALL_TIME_KEY);
        }
    }

    /// <summary>
    /// Set by callers before showing the login flow; every auth-related event maps it to its screen
    /// name through GetScreenForAuthWindowEvents.
    /// </summary>
    public LoginCallReason LoginCallReason { get; set; }

    public string BundleVersion
    {
        get { return _view.BundleVersion; }
    }

    public string BundleVersionCode
    {
        get { return _view.BundleVersionCode; }
    }

    /// <summary>
    /// Maps a social network to the short code used in labels; any network not listed yields an
    /// empty string.
    /// </summary>
    public string GetNameForSocial(SocialNetworkType socialType)
    {
        switch (socialType)
        {
            case SocialNetworkType.FB:
                return "fb";
            case SocialNetworkType.OK:
                return "ok";
            case SocialNetworkType.VK:
                return "vk";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Single exit point for all events: metadata is added once, then the same object instance is
    /// handed to each worker in list order.
    /// </summary>
    public void SendEvent(AnalyticsEvent @event)
    {
        AddEvaTrackerMetadata(@event);
        foreach (var worker in _workers)
        {
            worker.SendObject(@event);
        }
    }

    /// <summary>
    /// Caches the profile and friend counts for every later event. Passing a null profile stops the
    /// user fields from being added again; the friend counts themselves are only written when a
    /// profile is present.
    /// </summary>
    public void AddSocialData(SocialProfile profile, int inAppFriendsCount, int invFriendsCount)
    {
        _profile = profile;
        app_friends = inAppFriendsCount;
        inv_friends = invFriendsCount;
        all_friends = app_friends + inv_friends;
    }

    /// <summary>
    /// The five loading-screen system events (1.1 to 1.5) share one layout and differ only in id
    /// and name.
    /// </summary>
    public void SendRunLevelEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "1.1";
        @event.event_name = "run";
        @event.event_category = "system";
        @event.screen = "loading";

        SendEvent(@event);
    }

    public void SendSystemLanguageEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "1.2";
        @event.event_name = "system-language";
        @event.event_category = "system";
        @event.screen = "loading";

        SendEvent(@event);
    }

    public void SendInitLevelEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "1.3";
        @event.event_name = "init-level";
        @event.event_category = "system";
        @event.screen = "loading";

        SendEvent(@event);
    }

    public void SendInitUserEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "1.4";
        @event.event_name = "init-user";
        @event.event_category = "system";
        @event.screen = "loading";

        SendEvent(@event);
    }

    public void SendAppStartEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "1.5";
        @event.event_name = "appstart";
        @event.event_category = "system";
        @event.screen = "loading";

        SendEvent(@event);
    }

    /// <summary>
    /// The screen is first set to social and then replaced by the name mapped from LoginCallReason,
    /// so the value that is sent comes from the login reason.
    /// </summary>
    public void SendAuthOpenFormEvent(SocialNetworkType socialType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.19";
        @event.event_name = "auth-openform";
        @event.event_category = "system";
        @event.screen = "social";

        @event.event_label = GetNameForSocial(socialType);
        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);
        
        SendEvent(@event);
    }

    /// <summary>
    /// The raw failure text goes into the label unchanged.
    /// </summary>
    public void SendAuthFailEvent(string text)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.20";
        @event.event_name = "auth-fail";
        @event.event_category = "system";
        @event.event_label = text;

        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);
        
        SendEvent(@event);
    }

    public void SendGetFriendsInAppEvent(SocialNetworkType socialType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.21";
        @event.event_name = "get-friends-in-app";
        @event.event_category = "system";

        @event.event_label = GetNameForSocial(socialType);
        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);
        
        SendEvent(@event);
    }

    public void SendGetAllFriendsEvent(SocialNetworkType socialType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.22";
        @event.event_name = "get-all-friends";
        @event.event_category = "system";

        @event.event_label = GetNameForSocial(socialType);
        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);
        
        SendEvent(@event);
    }

    public void SendGetUserDataEvent(SocialNetworkType socialType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.23";
        @event.event_name = "get-user-data";
        @event.event_category = "system";

        @event.event_label = GetNameForSocial(socialType);
        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);
        
        SendEvent(@event);
    }

    /// <summary>
    /// Turns the login reason into a screen name. Any reason without a case logs a message and
    /// returns an empty string, so the event is still sent with an empty screen.
    /// </summary>
    private string GetScreenForAuthWindowEvents(LoginCallReason callReason)
    {
        switch (callReason)
        {
            case LoginCallReason.AppTask:
                return "app task";
            case LoginCallReason.JoinFriendsFromMap:
                return "join friends from map";
            case LoginCallReason.PlayWithFriends:
                return "play with friends";
            case LoginCallReason.StartGameButton:
                return "start game button";
            case LoginCallReason.WinGame:
                return "win game";
            case LoginCallReason.WinGameButton:
                return "win game button";
            case LoginCallReason.PostcardWindow:
                return "postcards window";
            case LoginCallReason.OpenBagWindow:
                return "open gift bag window";
            case LoginCallReason.TreePost:
                return "tree post";
        }

        Debug.Log("No implementation for " + callReason);
        
        return string.Empty;
    }

    /// <summary>
    /// Fills label, screen and text2 from the reason stored by the last SendClickBuyEvent, not from
    /// a parameter, so the transaction events report the context of the most recent buy click.
    /// Special-offer reasons put the offer name in text2; most others use bank. An unmatched reason
    /// only logs, leaving all three fields as the instantiated event had them.
    /// </summary>
    private void HandleReason(AnalyticsEvent @event, ShopType shopType)
    {
        switch (_lastPurchaseReason)
        {
            case TransactionCallReason.Default:
            {
                @event.event_label = "get coins";
                @event.screen = "coin store";
                @event.text2 = "bank";
            }
                break;
            case TransactionCallReason.Bonus:
            {
                @event.event_label = "get coins for item";
                @event.screen = "level";
                @event.text2 = "bank";
            }
                break;
            case TransactionCallReason.Lives:
            {
                @event.event_label = "get coins for attempts";
                @event.screen = "attempt store";
                @event.text2 = "bank";
            }
                break;
            case TransactionCallReason.Moves:
            {
                @event.event_label = "get coins for moves";
                @event.screen = "level";
                @event.text2 = "bank";
            }
                break;
            case TransactionCallReason.Season:
            {
                @event.event_label = "get coins for season unlock";
                @event.screen = "coin store";
                @event.text2 = "bank";
            }
                break;
            // All four special-offer reasons share the label and differ only in screen, with text2
            // taken from the shop type name.
            case TransactionCallReason.ActionAtStartApp:
            {
                @event.event_label = "get coins on special offer";
                @event.screen = "appstart";
                @event.text2 = GetOfferNameForTransactionEvents(shopType);
            }
                break;
            case TransactionCallReason.ActionAtLevelClick:
            {
                @event.event_label = "get coins on special offer";
                @event.screen = "click checkpoint";
                @event.text2 = GetOfferNameForTransactionEvents(shopType);
            }
                break;
            case TransactionCallReason.MapOfferButtonClick:
            {
                @event.event_label = "get coins on special offer";
                @event.screen = "click interface";
                @event.text2 = GetOfferNameForTransactionEvents(shopType);
            }
                break;
            case TransactionCallReason.ActionAfterLevel:
            {
                @event.event_label = "get coins on special offer";
                @event.screen = "end game to map";
                @event.text2 = GetOfferNameForTransactionEvents(shopType);
            }
                break;
            // The paywall case is the only one reporting a season unlock label and a paywall
            // text2.
            case TransactionCallReason.Paywall:
            {
                @event.event_label = "get season unlock";
                @event.screen = "season unlock";
                @event.text2 = "paywall";
            }
                break;
            case TransactionCallReason.Bird:
            {
                @event.event_label = "get coins for remove birds";
                @event.screen = "level";
                @event.text2 = "bank";
            }
                break;
            case TransactionCallReason.Petard:
            {
                @event.event_label = "get coins for tile timer";
                @event.screen = "level";
                @event.text2 = "bank";
            }
                break;
            // Yeti and Snow share the same labels through the stacked case.
            case TransactionCallReason.Yeti:
            case TransactionCallReason.Snow:
            {
                @event.event_label = "get coins for field captured";
                @event.screen = "level";
                @event.text2 = "bank";
            }
                break;
            case TransactionCallReason.BonusForLastTarget:
            {
                @event.event_label = "get coins for item";
                @event.screen = "last target";
                @event.text2 = "bank";
            }
                break;
            default:
            {
                Debug.Log("No implementation for " + _lastPurchaseReason);
            }
                break;
        }
    }

    /// <summary>
    /// Records the item and reason before anything else, since HandleReason reads them from the
    /// fields and the later successful or canceled events depend on them.
    /// </summary>
    public void SendClickBuyEvent(TransactionItem item, TransactionCallReason reason, ShopType shopType)
    {
        _lastPurchaseItem = item;
        _lastPurchaseReason = reason;
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.4";
        @event.event_name = "click buy";
        @event.event_category = "transaction";
        // The price is scaled by 100 and truncated toward zero, so a price of 1.999 gives 199 and
        // any fraction of a hundredth is dropped.
        @event.event_value = (int) (_shopController.GetDefaultPriceValueForItem(shopType)*100);
        HandleReason(@event, shopType);
        @event.text1 = _shopController.GetIdForItem(shopType);

        // Published before value3, value5 and value6 are assigned, so a handler reading the event
        // during Publish sees it without those fields.
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        // The coin reward, bonus count and coin price of the item fill the numeric slots after the
        // task-data publish.
        @event.value3 = _paymentController.GetCoinsRewardForPurchase(shopType);
        @event.value5 = _paymentController.GetBonusCount(item);
        @event.value6 = GetPriceForItem(item);
        SendEvent(@event);
    }

    /// <summary>
    /// Uses the item stored by the last buy click for the bonus count and price, while the shop
    /// type comes from the caller; both must describe the same purchase for the event to be
    /// consistent.
    /// </summary>
    public void SendSuccessfulTransactionEvent(ShopType shopType, PurchaseData purchaseData)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.5";
        @event.event_name = "successful transaction";
        @event.event_category = "transaction";
        @event.event_value = (int) (_shopController.GetDefaultPriceValueForItem(shopType)*100);
        // Takes the current outer transaction id and advances it just before sending, so ids start
        // at 0: the first successful purchase reports 0, the next 1. TreeDecorGained draws from
        // the same counter.
        @event.event_count = GetOutTransactionId();
        @event.item_operations = _paymentController.GetBonusCount(_lastPurchaseItem);
        @event.coin_operations = _paymentController.GetCoinsRewardForPurchase(shopType);
        HandleReason(@event, shopType);
        @event.text1 = _shopController.GetIdForItem(shopType);

        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        @event.value3 = _paymentController.GetCoinsRewardForPurchase(shopType);
        @event.value6 = GetPriceForItem(_lastPurchaseItem);

        // Trim removes only leading and trailing characters found in the given set and keeps
        // everything between them; for example AB12.34C becomes 12.34. A null transaction id
        // leaves text3 unset.
        if (purchaseData.TransactionID != null)
        {
            @event.text3 = purchaseData.TransactionID.Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
        }
        IncreaseOutTransactionId();
        SendEvent(@event);
    }

    /// <summary>
    /// Reports the cancel with the same price, reason and item context as the buy click, but
    /// consumes no transaction id.
    /// </summary>
    public void SendCanceledTransactionEvent(ShopType shopType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.6";
        @event.event_name = "canceled transaction";
        @event.event_category = "transaction";
        @event.event_value = (int) (_shopController.GetDefaultPriceValueForItem(shopType)*100);
        HandleReason(@event, shopType);
        @event.text1 = _shopController.GetIdForItem(shopType);

        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        @event.value3 = _paymentController.GetCoinsRewardForPurchase(shopType);
        @event.value6 = GetPriceForItem(_lastPurchaseItem);
        
        SendEvent(@event);
    }

    /// <summary>
    /// Returns the enum member name of the shop type for every input.
    /// </summary>
    private string GetOfferNameForTransactionEvents(ShopType shopType)
    {
        switch (shopType)
        {
            case ShopType.Action_1__01__Novice:
            case ShopType.Action_2__07__HalfPrice:
            case ShopType.Action_3__15__Double:
                return shopType.ToString();
            default:
                return shopType.ToString();
        }
    }

    /// <summary>
    /// Internal promos label the event with the app name plus a platform suffix; any other type is
    /// labelled and screened as offerwall, ignoring the name.
    /// </summary>
    public void SendCrossPromoScreenViewEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.1";
        @event.event_name = "app cross promo";
        @event.event_category = "screen view";

        var suffix = string.Empty;

        // Android and the Windows editor both get the Android suffix, iPhone gets the iOS one, and
        // every other platform gets none.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.WindowsEditor:
                suffix = "-Android";
                break;
            case RuntimePlatform.IPhonePlayer:
                suffix = "-iOS";
                break;
        }

        // For example an internal promo of AppName on an iPhone is labelled AppName-iOS.
        @event.event_label = crossPromoType == CrossPromoType.Internal
            ? crossPromoAppName + suffix
            : "offerwall";
        
        @event.screen = crossPromoType == CrossPromoType.Internal ? "app cross promo" : "offerwall";
        
        @event.value6 = bannersCount;
        
        SendEvent(@event);
    }

    /// <summary>
    /// Convenience overload with no app name; for an internal promo the label then holds only the
    /// platform suffix, such as -Android.
    /// </summary>
    public void SendCrossPromoScreenViewEvent(CrossPromoType crossPromoType, int bannersCount = 0)
    {
        SendCrossPromoScreenViewEvent(string.Empty, crossPromoType, bannersCount);
    }

    /// <summary>
    /// Unlike the screen-view event, the label is always the app name plus suffix, whatever the
    /// promo type; only the screen depends on the type.
    /// </summary>
    public void SendCrossPromoOpenAppEvent(string crossPromoAppName, CrossPromoType crossPromoType, int bannersCount = 0)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.2";
        @event.event_name = "app cross promo";
        @event.event_category = "open app";

        var suffix = string.Empty;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.WindowsEditor:
                suffix = "-Android";
                break;
            case RuntimePlatform.IPhonePlayer:
                suffix = "-iOS";
                break;
        }
        
        @event.event_label = crossPromoAppName + suffix;
        @event.screen = crossPromoType == CrossPromoType.Internal ? "app cross promo" : "offerwall";
        @event.value6 = bannersCount;
        
        SendEvent(@event);
    }

    /// <summary>
    /// Packs target quantities into one integer in base 100, first target in the lowest two digits.
    /// For quantities 12, 5 and 30 the result is 12 + 5*100 + 30*10000 = 300512. A quantity of 100
    /// or more spills into the next target's slot. Under default unchecked arithmetic, from the
    /// fifth target on the value can exceed the int range and wrap. An empty list gives 0.
    /// </summary>
    private int GetLevelTarget(List<LevelTarget> targets)
    {
        int target = 0;
        int modulator = 1;
        for (int i = 0; i < targets.Count; i++)
        {
            target += targets[i].Quantity*modulator;
            modulator *= 100;
        }
        return target;
    }

    /// <summary>
    /// Unlike the other level events, the season is reported exactly as passed in, without adding
    /// 1.
    /// </summary>
    public void SendNewGameEvent(int season, List<LevelTarget> targets)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "2.3";
        @event.event_name = "new game";
        @event.event_category = "start game";
        @event.screen = "level";
        @event.value5 = season;
        @event.value6 = GetLevelTarget(targets);
        SendEvent(@event);
    }

    /// <summary>
    /// Reads the current game scene parameters, so it must be called while those parameters
    /// describe the level being replayed.
    /// </summary>
    public void SendReplayGameEvent(List<LevelTarget> targets, int attempts = 0)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "2.4";
        @event.event_name = "replay game";
        @event.event_category = "start game";
        @event.screen = "level";
        var param = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        // The stored season is shifted by one before reporting, so season 0 is reported as 1.
        @event.value5 = param.Season + 1;
        @event.value6 = GetLevelTarget(targets);
        // 1 when the level was already passed before this replay, otherwise 0.
        @event.value2 = UserDataHolder.IsLevelPassed(param.Season, param.Level, param.LevelType) ? 1 : 0;
        @event.event_count = attempts;

        // Only the three listed start types get a label; any other logs a message and leaves the
        // label unset.
        switch (param.CallType)
        {
            case LevelStartCallType.FromMap:
                @event.event_label = "replay from map";
                break;
            case LevelStartCallType.RestartAfterExit:
                @event.event_label = "replay after level exit";
                break;
            case LevelStartCallType.RestartAfterLose:
                @event.event_label = "replay after lose game";
                break;
            default:
                Debug.Log("No implementation for " + param.CallType);
                break;
        }
        
        SendEvent(@event);
    }

    /// <summary>
    /// Stars, score and attempt count are read from UserDataHolder, so they reflect the stored
    /// result at the moment of the call and must already include this win.
    /// </summary>
    public void SendWinGameEvent(List<LevelTarget> targets)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "2.5";
        @event.event_name = "win game";
        @event.event_category = "end game";
        @event.screen = "level win";

        var param = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        // Produces labels such as 3 stars.
        @event.event_label = string.Format("{0} stars", UserDataHolder.GetStarsForLevel(param.Season, param.Level));
        // The score is reported only for normal levels; other level types keep the event value the
        // instantiated event started with.
        if (param.LevelType == LevelType.Normal)
        {
            @event.event_value = UserDataHolder.GetScoreForLevel(param.Season, param.Level);
        }
        @event.event_count = UserDataHolder.GetLevelAttempt(param.Season, param.Level, param.LevelType);
        // The task-data request is published before value5 and value6 are assigned.
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        @event.value5 = param.Season + 1;
        @event.value6 = GetLevelTarget(targets);
        SendEvent(@event);
    }

    /// <summary>
    /// Shares the win event's score and attempt rules, without the stars label.
    /// </summary>
    public void SendLoseGameEvent(List<LevelTarget> targets)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "2.6";
        @event.event_name = "lose game";
        @event.event_category = "end game";
        @event.screen = "level lose";

        var param = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        if (param.LevelType == LevelType.Normal)
        {
            @event.event_value = UserDataHolder.GetScoreForLevel(param.Season, param.Level);
        }
        @event.event_count = UserDataHolder.GetLevelAttempt(param.Season, param.Level, param.LevelType);
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        @event.value5 = param.Season + 1;
        @event.value6 = GetLevelTarget(targets);
        SendEvent(@event);
    }

    /// <summary>
    /// Same score, attempt and target fields as the lose event, under the level exit screen.
    /// </summary>
    public void SendExitLevelScreenEvent(List<LevelTarget> targets)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "2.7";
        @event.event_name = "view exit level screen";
        @event.event_category = "screen view";
        @event.screen = "level exit";

        var param = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        if (param.LevelType == LevelType.Normal)
        {
            @event.event_value = UserDataHolder.GetScoreForLevel(param.Season, param.Level);
        }
        @event.event_count = UserDataHolder.GetLevelAttempt(param.Season, param.Level, param.LevelType);
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        @event.value5 = param.Season + 1;
        @event.value6 = GetLevelTarget(targets);
        SendEvent(@event);
    }

    /// <summary>
    /// Reports under the level lose screen, the same as SendLoseGameEvent, with its own id and
    /// name.
    /// </summary>
    public void SendExitGameEvent(List<LevelTarget> targets)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "2.8";
        @event.event_name = "exit game";
        @event.event_category = "end game";
        @event.screen = "level lose";

        var param = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        if (param.LevelType == LevelType.Normal)
        {
            @event.event_value = UserDataHolder.GetScoreForLevel(param.Season, param.Level);
        }
        @event.event_count = UserDataHolder.GetLevelAttempt(param.Season, param.Level, param.LevelType);
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        @event.value5 = param.Season + 1;
        @event.value6 = GetLevelTarget(targets);
        SendEvent(@event);
    }

    /// <summary>
    /// Screen view of the move store; the task-data publish happens before sending with no later
    /// field changes.
    /// </summary>
    public void SendViewMoveStore()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.1";
        @event.event_name = "view move store";
        @event.event_category = "screen view";

        @event.event_label = "moves end";
        @event.screen = "move store";
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        SendEvent(@event);
    }

    /// <summary>
    /// Advances the shared inner transaction counter after reading it, so this purchase gets the
    /// current id and the next inner purchase gets one more.
    /// </summary>
    public void SendGetExtraMovesEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.2";
        @event.event_name = "get extra moves";
        @event.event_category = "purchase";
        @event.event_label = "moves end";
        @event.screen = "move store";
        // The event value is a fixed 5 here, not derived from anything in this method.
        @event.event_value = 5;
        @event.event_count = GetInnerTransactionId();
        // The coin cost grows with every earlier moves purchase: with 2 previous purchases it is
        // 70 + 18*2 = 106. GetPriceForItem uses the same formula for TransactionItem.Moves.
        @event.coin_operations = 70 + 18*UserDataHolder.MovesPurchasesCount;

        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        IncreaseInnerTransactionId();
        SendEvent(@event);
    }

    /// <summary>
    /// Labels snow or yeti; any other clear-field type logs and leaves the label unset.
    /// </summary>
    private void SetEventLableForClearFieldType(AnalyticsEvent @event, ClearFieldType clearFieldType)
    {
        switch (clearFieldType)
        {
            case ClearFieldType.Snow:
            {
                @event.event_label = "snow";
            }
                break;
            case ClearFieldType.Yeti:
            {
                @event.event_label = "yeti";
            }
                break;
            default:
            {
                Debug.Log("No implementation for " + clearFieldType);
            }
                break;
        }
    }

    public void SendFieldCapturedScreenViewEvent(ClearFieldType clearFieldType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.3";
        @event.event_name = "field captured";
        @event.event_category = "screen view";
        SetEventLableForClearFieldType(@event, clearFieldType);
        @event.screen = "level";
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        SendEvent(@event);
    }

    /// <summary>
    /// The coin price is set after the task-data publish, so a handler reading the event during
    /// Publish sees it without coin_operations.
    /// </summary>
    public void SendFieldCapturedPurchasedEvent(ClearFieldType clearFieldType, int clearPrice)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.4";
        @event.event_name = "field captured";
        @event.event_category = "purchase";
        SetEventLableForClearFieldType(@event, clearFieldType);
        @event.screen = "level";
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        @event.coin_operations = clearPrice;

        SendEvent(@event);
    }

    public void SendLostTargetScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.5";
        @event.event_name = "lost target";
        @event.event_category = "screen view";
        @event.event_label = "bird";
        @event.screen = "level";
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        SendEvent(@event);
    }

    /// <summary>
    /// Costs a fixed 70 coins and consumes one inner transaction id.
    /// </summary>
    public void SendLostTargetEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.6";
        @event.event_name = "lost target";
        @event.event_category = "purchase";
        @event.event_label = "bird";
        @event.screen = "level";
        @event.event_count = GetInnerTransactionId();
        @event.coin_operations = 70;
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        IncreaseInnerTransactionId();
        SendEvent(@event);
    }

    public void SendTileTimerScreenView()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.7";
        @event.event_name = "tile timer";
        @event.event_category = "screen view";
        @event.event_label = "petard";
        @event.screen = "level";
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        SendEvent(@event);
    }

    /// <summary>
    /// Reads the inner transaction id for the count but does not advance the counter, so the next
    /// inner purchase reports the same id.
    /// </summary>
    public void SendTileTimerPurchase()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "3.8";
        @event.event_name = "tile timer";
        @event.event_category = "purchase";
        @event.event_label = "petard";
        @event.screen = "level";
        @event.event_count = GetInnerTransactionId();
        @event.coin_operations = 70;
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        // The event value 3 is assigned after the task-data publish.
        @event.event_value = 3;
        SendEvent(@event);
    }

    /// <summary>
    /// The label comes from what opened the lives window; an unmatched reason logs and leaves the
    /// label unset.
    /// </summary>
    public void SendRestoreAttemptsEvent(LivesWindowCallReason callReason, int livesCountRestored)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "5.2";
        @event.event_name = "restore attempt";
        @event.event_category = "purchase";
        @event.screen = "attempt store";
        
        
        switch (callReason)
        {
            case LivesWindowCallReason.LivesButtonClick:
                @event.event_label = "attempt store click";
                break;
            case LivesWindowCallReason.RestartGame:
                @event.event_label = "block replay game";
                break;
            case LivesWindowCallReason.StartGame:
                @event.event_label = "block start game";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }

        @event.event_value = livesCountRestored;
        // The id is read before the counter is advanced, so this event reports the pre-increment
        // value.
        @event.event_count = GetInnerTransactionId();
        IncreaseInnerTransactionId();
        @event.coin_operations = 80;
        // Reports 1800 minus the timer value truncated to an integer; a timer of 600.7 gives 1800
        // - 600 = 1200.
        @event.value2 = 1800 - (int) UserDataHolder.GetTimer();
        
        SendEvent(@event);
    }

    /// <summary>
    /// Uses its own bonus-use counter, separate from the transaction counters, and advances it
    /// before the publish and send.
    /// </summary>
    public void SendUseBonusEvent(BonusType bonusType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "4.1";
        @event.event_name = "use item";
        @event.event_category = "spend resource";
        @event.screen = "level";
        @event.event_label = GetBonusName(bonusType);
        @event.event_count = GetBonusUsesId();
        IncreaseBonusUsesId();
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        SendEvent(@event);
    }

    /// <summary>
    /// The coin cost comes from the package price in UserDataHolder and one inner transaction id is
    /// consumed.
    /// </summary>
    public void SendGetItemEvent(BonusType bonusType, BonusPackageType packageType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "4.2";
        @event.event_name = "get item";
        @event.event_category = "purchase";
        @event.screen = "item store";
        @event.event_label = GetBonusName(bonusType);
        @event.event_count = GetInnerTransactionId();
        IncreaseInnerTransactionId();
        @event.coin_operations = UserDataHolder.GetBonusPackagePrice(packageType);

        // Packages 1, 3 and 5 report 3 items and packages 2, 4 and 6 report 9; any other package
        // logs and leaves item_operations unset.
        switch (packageType)
        {
            case BonusPackageType.Package1:
                @event.item_operations = 3;
                break;
            case BonusPackageType.Package2:
                @event.item_operations = 9;
                break;
            case BonusPackageType.Package3:
                @event.item_operations = 3;
                break;
            case BonusPackageType.Package4:
                @event.item_operations = 9;
                break;
            case BonusPackageType.Package5:
                @event.item_operations = 3;
                break;
            case BonusPackageType.Package6:
                @event.item_operations = 9;
                break;
            default:
                Debug.Log("No implementation for " + packageType);
                break;
        }
        
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));

        SendEvent(@event);
    }

    /// <summary>
    /// Screen view for a special offer window. value4 is always 1 here, and text2 holds the shop
    /// type name whatever branch is taken.
    /// </summary>
    public void SendSpecialOfferEvent(ShopType shopType, ActionWindowCallReason callReason)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.3";
        @event.event_name = "special offer";
        @event.event_category = "screen view";
        @event.event_value = (int) (_shopController.GetDefaultPriceValueForItem(shopType)*100);
        @event.text1 = _shopController.GetIdForItem(shopType);
        @event.value3 = _paymentController.GetCoinsRewardForPurchase(shopType);
        @event.value4 = 1;

        // Only app start and level click set a screen; any other reason logs and sends with the
        // screen unset.
        switch (callReason)
        {
            case ActionWindowCallReason.AppStart:
                @event.screen = "appstart";
                break;
            case ActionWindowCallReason.LevelClick:
                @event.screen = "click interface";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }
        
        switch (shopType)
        {
            case ShopType.Action_1__01__Novice:
            case ShopType.Action_2__07__HalfPrice:
            case ShopType.Action_3__15__Double:
                @event.text2 = shopType.ToString();
                break;
            default:
                @event.text2 = shopType.ToString();
                break;
        }
        
        SendEvent(@event);
    }

    /// <summary>
    /// Reads the outer transaction id without advancing it, so the count matches whatever the next
    /// outer transaction will report.
    /// </summary>
    public void SendExtraTransactionEvent(BonusType bonusType, ShopType shopType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.7";
        @event.event_name = "extra transaction";
        @event.event_category = "transaction";
        @event.event_label = GetBonusName(bonusType);
        @event.event_count = GetOutTransactionId();
        @event.item_operations = 1;
        @event.text1 = _shopController.GetIdForItem(shopType);
        @event.screen = "appstart";

        switch (shopType)
        {
            case ShopType.Action_1__01__Novice:
            case ShopType.Action_2__07__HalfPrice:
            case ShopType.Action_3__15__Double:
                @event.text2 = shopType.ToString();
                break;
            default:
                @event.text2 = shopType.ToString();
                break;
        }
        
        SendEvent(@event);
    }

    /// <summary>
    /// Fixed 150-coin cost in both coin_operations and value2, with the season number in value4;
    /// one inner transaction id is consumed.
    /// </summary>
    public void SendOpenEpisodeEvent(int season)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.7";
        @event.event_name = "open episode";
        @event.event_category = "purchase";
        @event.screen = "season unlock";
        @event.event_count = GetInnerTransactionId();
        IncreaseInnerTransactionId();
        @event.coin_operations = 150;
        @event.value2 = 150;
        @event.value4 = season;
        SendEvent(@event);
    }

    /// <summary>
    /// The bag's bonus type becomes the label and any other type gets an empty label instead of a
    /// log; stars go to event_value and the count is fixed at 0.
    /// </summary>
    public void SendOpenGiftbag(BonusType bonusType, int bagindex, int stars, int season)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.8";
        @event.event_name = "bag with bonuses";
        @event.event_category = "app gift";
        @event.screen = "bag with bonuses";

        switch (bonusType)
        {
            case BonusType.Single:
                @event.event_label = "one_tile";
                break;
            case BonusType.Line:
                @event.event_label = "v_line";
                break;
            case BonusType.Mixer:
                @event.event_label = "shuffle";
                break;
            default:
                @event.event_label = string.Empty;
                break;
        }
        @event.event_value = stars;
        @event.event_count = 0;
        @event.value4 = season;
        @event.value6 = bagindex;
        
        SendEvent(@event);
    }

    /// <summary>
    /// Wall post for an opened bag; consumes one viral id, the counter shared with every other wall
    /// post and invitation event.
    /// </summary>
    public void SendPostOpenGiftbag(int bagindex, int stars, int season)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.9";
        @event.event_name = "bag with bonuses";
        @event.event_category = "wall post";
        @event.screen = "bag with bonuses";
        @event.event_count = GetViralId();
        IncreaseViralId();
        @event.value4 = season;
        @event.value6 = bagindex;
        
        SendEvent(@event);
    }

    /// <summary>
    /// Fixed values throughout: event value 2, value5 3 and 500 coins.
    /// </summary>
    public void SendAppTaskGiftEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.4";
        @event.event_name = "app task";
        @event.event_category = "app gift";
        @event.event_label = "get coins";
        @event.event_value = 2;
        @event.value5 = 3;
        @event.screen = "app task";
        @event.coin_operations = 500;

        SendEvent(@event);
    }

    /// <summary>
    /// The gift index from UserDataHolder selects the entry in EVERYDAY_GIFTS and is then
    /// incremented, so value4 is reported one-based: index 0 becomes 1.
    /// </summary>
    public void SendDailyBonusGift()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.7";
        @event.event_name = "app daily bonus";
        @event.event_category = "app gift";
        @event.screen = "daily bonus";
        @event.value4 = UserDataHolder.GetEverdayGiftData();
        var data = Constants.EVERYDAY_GIFTS[@event.value4];
        @event.value4++;

        // Bonus rewards report their count as item_operations, coins as coin_operations and moves
        // as event_value; an unmatched reward type logs and sets neither label nor count.
        switch (data.Type)
        {
            case RewardType.BonusSnowball:
                @event.event_label = "one_tile";
                @event.item_operations = data.Count;
                break;
            case RewardType.BonusLightning:
                @event.event_label = "v_line";
                @event.item_operations = data.Count;
                break;
            case RewardType.BonusWind:
                @event.event_label = "shuffle";
                @event.item_operations = data.Count;
                break;
            case RewardType.Coins:
                @event.event_label = "get coins";
                @event.coin_operations = data.Count;
                break;
            case RewardType.Move:
                @event.event_label = "get moves";
                @event.event_value = data.Count;
                break;
            default:
                Debug.Log("No implementation for " + data.Type);
                break;
        }
        
        SendEvent(@event);
    }

    /// <summary>
    /// Screen view of the attempt store with the same label mapping and timer arithmetic as
    /// SendRestoreAttemptsEvent, but without touching any counter.
    /// </summary>
    public void SendViewAttemptStoreEvent(LivesWindowCallReason callReason)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "5.1";
        @event.event_name = "view attempt store";
        @event.event_category = "screen view";
        @event.screen = "attempt store";

        switch (callReason)
        {
            case LivesWindowCallReason.LivesButtonClick:
                @event.event_label = "attempt store click";
                break;
            case LivesWindowCallReason.RestartGame:
                @event.event_label = "block replay game";
                break;
            case LivesWindowCallReason.StartGame:
                @event.event_label = "block start game";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }

        @event.value2 = 1800 - (int) UserDataHolder.GetTimer();

        SendEvent(@event);
    }

    /// <summary>
    /// Uses the viral counter, not the inner transaction counter, and puts the number of
    /// notifications sent in value3.
    /// </summary>
    public void SendRestoreAttemptsNotificationEvent(LivesWindowCallReason callReason, int notificationsCount)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "5.3";
        @event.event_name = "restore attempt";
        @event.event_category = "notification";
        @event.screen = "attempt store";
        
        switch (callReason)
        {
            case LivesWindowCallReason.LivesButtonClick:
                @event.event_label = "attempt store click";
                break;
            case LivesWindowCallReason.RestartGame:
                @event.event_label = "block replay game";
                break;
            case LivesWindowCallReason.StartGame:
                @event.event_label = "block start game";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }
        
        @event.event_count = GetViralId();
        IncreaseViralId();
        @event.value2 = 1800 - (int) UserDataHolder.GetTimer();
        @event.value3 = notificationsCount;
        
        SendEvent(@event);
    }

    /// <summary>
    /// Coin store opened by a direct click, as opposed to SendViewCoinStoreNeedEvent where a
    /// shortage opened it.
    /// </summary>
    public void SendViewCoinStoreClickEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.1";
        @event.event_name = "view coin store";
        @event.event_category = "screen view";

        @event.event_label = "open store click";
        @event.screen = "coin store";
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        SendEvent(@event);
    }

    /// <summary>
    /// The label describes what the coins were needed for; reasons not listed log and leave the
    /// label unset.
    /// </summary>
    public void SendViewCoinStoreNeedEvent(TransactionCallReason callReason, TransactionItem item)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "6.2";
        @event.event_name = "view coin store";
        @event.event_category = "screen view";
        @event.screen = "coin store";

        switch (callReason)
        {
            case TransactionCallReason.Bonus:
                @event.event_label = "need coins for items";
                break;
            case TransactionCallReason.Lives:
                @event.event_label = "need coins for attempts";
                break;
            case TransactionCallReason.Moves:
                @event.event_label = "need coins for moves";
                break;
            case TransactionCallReason.Season:
                @event.event_label = "need coins for season unlock";
                break;
            // Only Yeti is mapped here; Snow falls through to the default branch.
            case TransactionCallReason.Yeti:
                @event.event_label = "get coins for field captured";
                break;
            case TransactionCallReason.Bird:
                @event.event_label = "need coins for lost target";
                break;
            case TransactionCallReason.Petard:
                @event.event_label = "need coins for tile timer";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }

        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        // The item's coin price is assigned after the task-data publish.
        @event.value6 = GetPriceForItem(item);
        
        SendEvent(@event);
    }

    /// <summary>
    /// Each wall post reads the current viral id and advances it before sending.
    /// </summary>
    public void SendBoastOfVictoryWallPostEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.1";
        @event.event_name = "boast of victory";
        @event.event_category = "wall post";
        @event.screen = "level win";
        @event.event_count = GetViralId();
        IncreaseViralId();
        
        SendEvent(@event);
    }

    public void SendLevelChampionScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.2";
        @event.event_name = "level champion";
        @event.event_category = "screen view";
        @event.screen = "level champion";

        SendEvent(@event);
    }

    public void SendLevelChampionWallPost()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.3";
        @event.event_name = "level champion";
        @event.event_category = "wall post";
        @event.screen = "level champion";
        @event.event_count = GetViralId();
        IncreaseViralId();
        
        SendEvent(@event);
    }

    /// <summary>
    /// Screen view counterpart of SendOpenEpisodeEvent, with the same 150 in value2 and the season
    /// in value4 but no transaction id.
    /// </summary>
    public void SendOpenEpisodeScreenViewEvent(int season)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.6";
        @event.event_name = "open episode";
        @event.event_category = "screen view";
        @event.screen = "season unlock";
        @event.value2 = 150;
        @event.value4 = season;
        SendEvent(@event);
    }

    /// <summary>
    /// The label depends on where the invite screen was opened; unmatched reasons log and leave it
    /// unset.
    /// </summary>
    public void SendInviteScreenView(InviteFriendsCallReason callReason)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "8.1";
        @event.event_name = "invite";
        @event.event_category = "screen view";
        @event.screen = "invite friends";

        switch (callReason)
        {
            case InviteFriendsCallReason.Click:
                @event.event_label = "popup screen";
                break;
            case InviteFriendsCallReason.Popup:
                @event.event_label = "add friend click";
                break;
            case InviteFriendsCallReason.LevelStartWindow:
                @event.event_label = "start game button S";
                break;
            case InviteFriendsCallReason.LevelWinWindow:
                @event.event_label = "win game button S";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }
        
        SendEvent(@event);
    }

    /// <summary>
    /// Same label mapping as the invite screen view, plus one viral id and the number of invites
    /// sent in value3.
    /// </summary>
    public void SendInviteInvitation(InviteFriendsCallReason callReason, int invitesCount)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "8.2";
        @event.event_name = "invite";
        @event.event_category = "invitation";
        @event.screen = "invite friends";

        switch (callReason)
        {
            case InviteFriendsCallReason.Click:
                @event.event_label = "popup screen";
                break;
            case InviteFriendsCallReason.Popup:
                @event.event_label = "add friend click";
                break;
            case InviteFriendsCallReason.LevelStartWindow:
                @event.event_label = "start game button S";
                break;
            case InviteFriendsCallReason.LevelWinWindow:
                @event.event_label = "win game button S";
                break;
            default:
                Debug.Log("No implementation for " + callReason);
                break;
        }
        
        @event.event_count = GetViralId();
        IncreaseViralId();
        @event.value3 = invitesCount;
        
        SendEvent(@event);
    }

    /// <summary>
    /// The event value counts the completed viral quests among the Friends and Levels entries,
    /// giving 0, 1 or 2.
    /// </summary>
    public void SendAppTaskScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.3";
        @event.event_name = "app task";
        @event.event_category = "screen view";
        @event.value5 = 3;
        @event.screen = "app task";

        var dict = ViralController.CheckViralQuest();
        var count = 0;
        if (dict[ViralQuestType.Friends])
        {
            count++;
        }
        if (dict[ViralQuestType.Levels])
        {
            count++;
        }
        @event.event_value = count;

        SendEvent(@event);
    }

    /// <summary>
    /// Uses the same quest count as the app task screen view, adds one viral id and puts the number
    /// of invites in value3.
    /// </summary>
    public void SendAppTaskInvitationEvent(int invitesCount)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.5";
        @event.event_name = "app task";
        @event.event_category = "invitation";
        @event.value5 = 3;
        @event.screen = "app task";

        var dict = ViralController.CheckViralQuest();
        var count = 0;
        if (dict[ViralQuestType.Friends])
        {
            count++;
        }
        if (dict[ViralQuestType.Levels])
        {
            count++;
        }
        @event.event_value = count;

        @event.event_count = GetViralId();
        IncreaseViralId();
        @event.value3 = invitesCount;

        SendEvent(@event);
    }

    /// <summary>
    /// Same gift lookup and one-based value4 as SendDailyBonusGift, but counts go into value5 for
    /// bonuses and value3 for coins instead of the operation fields, since this is only a screen
    /// view.
    /// </summary>
    public void SendAppDailyBonusScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.6";
        @event.event_name = "app daily bonus";
        @event.event_category = "screen view";
        @event.screen = "daily bonus";
        @event.value4 = UserDataHolder.GetEverdayGiftData();
        var data = Constants.EVERYDAY_GIFTS[@event.value4];
        @event.value4++;

        switch (data.Type)
        {
            case RewardType.BonusSnowball:
                @event.event_label = "one_tile";
                @event.value5 = data.Count;
                break;
            case RewardType.BonusLightning:
                @event.event_label = "v_line";
                @event.value5 = data.Count;
                break;
            case RewardType.BonusWind:
                @event.event_label = "shuffle";
                @event.value5 = data.Count;
                break;
            case RewardType.Coins:
                @event.event_label = "get coins";
                @event.value3 = data.Count;
                break;
            case RewardType.Move:
                @event.event_label = "get moves";
                @event.event_value = data.Count;
                break;
            default:
                Debug.Log("No implementation for " + data.Type);
                break;
        }
        
        SendEvent(@event);
    }

    /// <summary>
    /// System events for app activation, deactivation, settings and closing carry fixed ids and
    /// screens only.
    /// </summary>
    public void SendAppActivateSystemEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.8";
        @event.event_name = "app activate";
        @event.event_category = "system";
        @event.screen = "system";

        SendEvent(@event);
    }

    public void SendAppDeactivateSystemEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.9";
        @event.event_name = "app deactivate";
        @event.event_category = "system";
        @event.screen = "system";

        SendEvent(@event);
    }

    public void SendSettingNavigationEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.10";
        @event.event_name = "settings";
        @event.event_category = "navigation";
        @event.screen = "settings";

        SendEvent(@event);
    }

    public void SendCloseAppNavigationEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.11";
        @event.event_name = "close app";
        @event.event_category = "navigation";
        @event.screen = "settings";

        SendEvent(@event);
    }

    /// <summary>
    /// Only the screen varies, derived from the current LoginCallReason.
    /// </summary>
    public void SendAuthWindowScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.24";
        @event.event_name = "auth-window";
        @event.event_category = "screen view";
        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);

        SendEvent(@event);
    }

    /// <summary>
    /// Reports a fixed 1000-coin gift, with the social network code in text1 rather than in the
    /// label.
    /// </summary>
    public void SendGetUserDataAppGiftEvent(SocialNetworkType socialType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.25";
        @event.event_name = "get-user-data";
        @event.event_category = "app gift";
        @event.event_label = "get coins";
        @event.coin_operations = 1000;

        @event.text1 = GetNameForSocial(socialType);
        @event.screen = GetScreenForAuthWindowEvents(LoginCallReason);
        
        SendEvent(@event);
    }

    /// <summary>
    /// The paid-ad events share a fixed event_count of 3 and differ in id, category, label and
    /// screen.
    /// </summary>
    public void SendPaidAdInterfaceShowNewButtonEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.26";
        @event.event_name = "paid ad";
        @event.event_category = "interface";
        @event.event_label = "show new button";
        @event.screen = "not level";
        @event.event_count = 3;
        
        SendEvent(@event);
    }

    public void SendPaidAdInterfaceShowButtonEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.27";
        @event.event_name = "paid ad";
        @event.event_category = "interface";
        @event.event_label = "show button";
        @event.screen = "not level";
        @event.event_count = 3;
        
        SendEvent(@event);
    }

    public void SendPaidAdScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.28";
        @event.event_name = "paid ad";
        @event.event_category = "screen view";
        @event.event_label = "click from map";
        @event.screen = "paid ad screen";
        @event.event_count = 3;
        
        SendEvent(@event);
    }

    public void SendPaidAdClickEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.29";
        @event.event_name = "paid ad";
        @event.event_category = "click";
        @event.event_label = "start video";
        @event.screen = "unity ads";
        @event.event_count = 3;
        
        SendEvent(@event);
    }

    /// <summary>
    /// The only paid-ad event carrying a coin amount, a fixed 10.
    /// </summary>
    public void SendPaidAdAppGiftEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.30";
        @event.event_name = "paid ad";
        @event.event_category = "app gift";
        @event.event_label = "get coins";
        @event.screen = "unity ads";
        @event.event_count = 3;
        @event.coin_operations = 10;
        
        SendEvent(@event);
    }

    public void SendUpdateLabelScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.31";
        @event.event_name = "update label";
        @event.event_category = "screen view";
        @event.screen = "appstart";
        
        SendEvent(@event);
    }

    public void SendPaidAdScreenViewVideoSkippedEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.38";
        @event.event_name = "paid ad";
        @event.event_category = "screen view";
        @event.event_label = "video skipped";
        @event.screen = "paid ad";
        
        SendEvent(@event);
    }

    /// <summary>
    /// The season is taken from the opened-level data and shifted by one, so opened season 0 is
    /// reported as 1.
    /// </summary>
    public void SendOpenEpisodeScreenViewEvent()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "7.8";
        @event.event_name = "open episode";
        @event.event_category = "screen view";
        @event.event_label = "buy offer";
        @event.value4 = UserDataHolder.GetOpenedLevel().OpenedSeason + 1;
        @event.screen = "season unlock";
        
        SendEvent(@event);
    }

    /// <summary>
    /// The screen is assigned after the task-data publish, so a handler reading the event during
    /// Publish sees it without a screen.
    /// </summary>
    public void SendUseItemClickEvent(BonusType bonusType)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "4.5";
        @event.event_name = "use item ";
        @event.event_category = "click";
        @event.event_label = GetBonusName(bonusType);
        // 1 when the player holds at least one of this bonus, 0 when the stored count is zero or
        // negative.
        @event.value6 = UserDataHolder.GetBonus(bonusType) <= 0 ? 0 : 1;
        EventPublisher.Publish(new Events.RequestWriteTaskData(@event));
        
        @event.screen = "level";
        
        SendEvent(@event);
    }

    /// <summary>
    /// Maps a bonus type to its label; unmatched types log and return an empty string.
    /// </summary>
    private string GetBonusName(BonusType bonusType)
    {
        switch (bonusType)
        {
            case BonusType.Line:
                return "v_line";
            case BonusType.Mixer:
                return "shuffle";
            case BonusType.Single:
                return "one_tile";
            default:
                Debug.Log("No implementation for " + bonusType);
                return string.Empty;
        }
    }

    /// <summary>
    /// Static so it can be used without an instance. Bonus packages read their price from
    /// UserDataHolder, the other items have fixed prices, and None or any unmatched item gives 0,
    /// the latter also logging.
    /// </summary>
    public static int GetPriceForItem(TransactionItem item)
    {
        switch (item)
        {
            case TransactionItem.None:
                return 0;
            case TransactionItem.BonusPackage1:
                return UserDataHolder.GetBonusPackagePrice(BonusPackageType.Package1);
            case TransactionItem.BonusPackage2:
                return UserDataHolder.GetBonusPackagePrice(BonusPackageType.Package2);
            case TransactionItem.BonusPackage3:
                return UserDataHolder.GetBonusPackagePrice(BonusPackageType.Package3);
            case TransactionItem.BonusPackage4:
                return UserDataHolder.GetBonusPackagePrice(BonusPackageType.Package4);
            case TransactionItem.BonusPackage5:
                return UserDataHolder.GetBonusPackagePrice(BonusPackageType.Package5);
            case TransactionItem.BonusPackage6:
                return UserDataHolder.GetBonusPackagePrice(BonusPackageType.Package6);
            case TransactionItem.Bird:
                return 70;
            case TransactionItem.Lives:
                return 80;
            case TransactionItem.Season:
                return 150;
            case TransactionItem.Moves:
                // Same formula as the extra-moves coin cost: with 3 earlier purchases the price is
                // 70 + 3*18 = 124.
                return 70 + UserDataHolder.MovesPurchasesCount*18;
            default:
                Debug.Log("No implementation for " + item);
                return 0;
        }
    }

    public void SendUnityAdsStartVideo()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.46";
        @event.event_name = "unityads";
        @event.event_category = "system";
        @event.event_label = "start video";
        @event.screen = "coins";

        SendEvent(@event);
    }

    /// <summary>
    /// Each show result gets its own label; the screen is set to coins after the switch.
    /// </summary>
    public void SendUnityAdsShowResult(ShowResult result)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.47";
        @event.event_name = "unityads";
        @event.event_category = "system";

        switch (result)
        {
            case ShowResult.Failed:
                @event.event_label = "video failed";
                break;
            case ShowResult.Skipped:
                @event.event_label = "video skipped";
                break;
            case ShowResult.Finished:
                @event.event_label = "fully viewed";
                break;
        }
        @event.screen = "coins";

        SendEvent(@event);

    }

    public void SendUnityAdsLoadingComplete()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.48";
        @event.event_name = "unityads";
        @event.event_category = "system";
        @event.event_label = "loading completed";
        @event.screen = "coins";

        SendEvent(@event);
    }

    public void SendUnityAdsLoadingFailed()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.49";
        @event.event_name = "unityads";
        @event.event_category = "system";
        @event.event_label = "loading failed";
        @event.screen = "coins";

        SendEvent(@event);
    }

    public void SendUnityAdsLocalhostLoop()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.50";
        @event.event_name = "unityads";
        @event.event_category = "system";
        @event.event_label = "localhost redirect";
        @event.screen = "coins";

        SendEvent(@event);
    }

    /// <summary>
    /// The label says when the snapshot was taken; an unmatched reason logs and leaves the label
    /// unset but the memory values are still sent.
    /// </summary>
    public void SendMemoryEvent(MemoryAnalyticsSendReason reason)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.51";
        @event.event_name = "free memory";
        @event.event_category = "system";

        switch (reason)
        {
            case MemoryAnalyticsSendReason.Appstart:
                @event.event_label = "appstart";
                break;
            case MemoryAnalyticsSendReason.SceneLoaded:
                @event.event_label = "scene loaded";
                break;
            default:
                Debug.Log("No implementation for " + reason);
                break;
        }

        // 1048576 is 1024*1024, so the byte counts below are converted to whole mebibytes with
        // truncation: 3221225472 bytes becomes 3072.
        var bytesPerMegabyte = 1048576;
        // This value is cast to int without the megabyte division applied to the other readings.
        @event.event_value = (int) DeviceMemoryController.GetFreeMemoryFromMemoryInfo();
        @event.value2 = (int) (DeviceMemoryController.GetFreeMemory()/bytesPerMegabyte);
        @event.value3 = (int) (DeviceMemoryController.GetTotalMemory()/bytesPerMegabyte);
        @event.value4 = (int) (DeviceMemoryController.GetUsedMemory()/bytesPerMegabyte);
        @event.value5 = (int) (DeviceMemoryController.GetMaxMemory()/bytesPerMegabyte);
        @event.value6 = (int) (DeviceMemoryController.GetTotalFreeMemory()/bytesPerMegabyte);
        // A failure reading the available-memory figure does not stop the event; text1 then
        // carries not available.
        try
        {
            @event.text1 = DeviceMemoryController.GetAvailableMemoryFromMemoryInfo().ToString();
        }
        catch (Exception)
        {
            @event.text1 = "not available";
        }

        SendEvent(@event);
    }

    /// <summary>
    /// The window type name becomes the label and the queue flag is passed through as an integer
    /// value.
    /// </summary>
    public void SendCloseNullWindow(WindowType type, int isOpenLastFromQueue)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.99";
        @event.event_name = "close null window";
        @event.event_category = "system";
        @event.event_label = type.ToString();
        @event.event_value = isOpenLastFromQueue;
        
        SendEvent(@event);
    }

    /// <summary>
    /// text1 is show or close depending on isShown, and the screen comes from the scene through
    /// TreeHandleScene.
    /// </summary>
    public void TreeTutor(TutorType tutor, bool isShown, SceneId scene)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.52";
        @event.event_name = "tutor";
        @event.event_category = "screen view";
        @event.event_label = tutor.ToString();
        @event.text1 = isShown ? "show" : "close";

        TreeHandleScene(@event, scene);

        SendEvent(@event);
    }

    public void TreeButtonClicked(SceneId scene)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.53";
        @event.event_name = "сhristmas tree";
        @event.event_category = "click";
        @event.event_label = "сhristmas tree button";

        TreeHandleScene(@event, scene);

        SendEvent(@event);
    }

    public void TreeStoreClicked()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.54";
        @event.event_name = "сhristmas tree";
        @event.event_category = "screen view";
        @event.event_label = "toy storage";
        @event.screen = "toy storage";

        SendEvent(@event);
    }

    public void TreeShopClicked()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.53";
        @event.event_name = "сhristmas tree";
        @event.event_category = "screen view";
        @event.event_label = "toy store";
        @event.screen = "toy storage";

        SendEvent(@event);
    }

    /// <summary>
    /// Quest rewards are reported as app gifts under their own id; every other reason, including
    /// unknown and store calculation, is reported as a purchase.
    /// </summary>
    public void TreeDecorGained(TreeDecorKind kind, TreeData.Tree17StoreItemAddReason reason)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        switch (reason)
        {
            case TreeData.Tree17StoreItemAddReason.QuestReward:
                @event.event_id = "10.57";
                @event.event_category = "app gift";
                break;
            case TreeData.Tree17StoreItemAddReason.unknown:
            case TreeData.Tree17StoreItemAddReason.StoreCalculation:
            default:
                @event.event_id = "10.56";
                @event.event_category = "purchase";
                break;
        }
        @event.event_name = "сhristmas tree";
        @event.event_label = "get toy";
        // The screen holds the add reason's enum member name.
        @event.screen = reason.ToString();
        // Every decor gain, gift or purchase, consumes one outer transaction id from the counter
        // shared with successful purchases.
        @event.event_count = GetOutTransactionId();
        IncreaseOutTransactionId();

        // A coin price is attached only for coin purchases, looked up from the tree decor data for
        // this kind.
        if (reason == TreeData.Tree17StoreItemAddReason.ShopBuyCoins)
        {
            var data = _treeDataView.GetData(kind);
            @event.coin_operations = data.CoinsPrice;
        }

        // The decor kind is reported lower-cased, so a member named RedBall would appear as
        // redball.
        @event.text1 = kind.ToString().ToLower();

        SendEvent(@event);
    }

    /// <summary>
    /// A confirmed removal is labelled as opening the removal window; otherwise the plain remove
    /// label is used.
    /// </summary>
    public void TreeDecorRemoval(bool removingConfirmed)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.58";
        @event.event_name = "сhristmas tree";
        @event.event_category = "click";
        if (removingConfirmed)
        {
            @event.event_label = "remove toys open window";
        }
        else
        {
            @event.event_label = "remove toys";
        }
        @event.screen = "remove toys";

        SendEvent(@event);
    }

    public void TreeQuestsButtonClicked(SceneId scene)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.59";
        @event.event_name = "сhristmas tree";
        @event.event_category = "screen view";
        @event.event_label = "quests";

        TreeHandleScene(@event, scene);

        SendEvent(@event);
    }

    /// <summary>
    /// Coin rewards put the count in coin_operations and every other reward in item_operations; the
    /// gift stage is reported as its integer value in value6.
    /// </summary>
    public void TreeGiftTaken(GiftStage stage, RewardType reward, int count)
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.60";
        @event.event_name = "сhristmas tree";
        @event.event_category = "app gift";

        if (reward == RewardType.Coins)
        {
            @event.coin_operations = count;
        }
        else
        {
            @event.item_operations = count;
        }

        @event.value6 = (int)stage;

        switch (reward)
        {
            // Sends the same event object once for each enum value from BonusLightning through
            // BonusWind, so how many events go out depends on the enum's numbering. Each pass
            // overwrites the label, and a value with no case keeps the previous pass's label.
            case RewardType.BonusesAll:
                for (var x = RewardType.BonusLightning; x <= RewardType.BonusWind; x++)
                {
                    switch (x)
                    {
                        case RewardType.BonusSnowball:
                            @event.event_label = "one_tile";
                            break;
                        case RewardType.BonusLightning:
                            @event.event_label = "v_line";
                            break;
                        case RewardType.BonusWind:
                            @event.event_label = "shuffle";
                            break;
                    }
                    SendEvent(@event);
                }
                // Returning here skips the final send below, so the all-bonuses case sends only
                // from inside the loop.
                return;
            case RewardType.Coins:
                @event.event_label = "get coins";
                break;
            case RewardType.BonusSnowball:
                @event.event_label = "one_tile";
                break;
            case RewardType.BonusLightning:
                @event.event_label = "v_line";
                break;
            case RewardType.BonusWind:
                @event.event_label = "shuffle";
                break;
            default:
                // Rewards without a dedicated case use their lower-cased enum name as the label.
                @event.event_label = reward.ToString().ToLower();
                break;
        }

        SendEvent(@event);
    }

    /// <summary>
    /// Wall post for the tree screen; consumes one viral id.
    /// </summary>
    public void TreeWallPost()
    {
        var @event = _instantiator.Instantiate<AnalyticsEvent>();
        @event.event_id = "10.61";
        @event.event_name = "сhristmas tree";
        @event.event_category = "wall post";
        @event.event_count = GetViralId();
        @event.screen = "сhristmas tree";
        IncreaseViralId();

        SendEvent(@event);
    }

    /// <summary>
    /// Map and Tree17 get fixed screen names; any other scene uses its lower-cased enum name, so
    /// SceneId.Game gives game.
    /// </summary>
    private void TreeHandleScene(AnalyticsEvent @event, SceneId scene)
    {
        switch (scene)
        {
            case SceneId.Map:
                @event.screen = "map";
                break;
            case SceneId.Tree17:
                @event.screen = "christmas tree";
                break;
            default:
                @event.screen = scene.ToString().ToLower();
                break;
        }
    }

    /// <summary>
    /// Cache for the OS version string, shared by all instances since it is static.
    /// </summary>
    private static string _osVersion = string.Empty;

    public static string OSVersion
    {
        get
        {
            // An empty cache triggers a lookup of the Android SDK level through JNI. If the lookup
            // throws, the exception is swallowed and the cache stays empty, so every later read
            // tries again and returns an empty string until one succeeds.
            if (string.IsNullOrEmpty(_osVersion))
            {
                try
                {
                    using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
                    {
                        _osVersion = version.GetStatic<int>("SDK_INT").ToString();
                    }
                }
                catch (Exception)
                {
                }
            }
            return _osVersion;
        }
    }

    /// <summary>
    /// Returns and stores a persistent running id: the first call ever returns 0, and each later
    /// call returns the stored value plus 1, so the sequence is 0, 1, 2 across launches.
    /// </summary>
    public int GetEventID()
    {
        var eventId = 0;
        if (PlayerPrefs.HasKey(EVENT_ID_KEY))
        {
            eventId = PlayerPrefs.GetInt(EVENT_ID_KEY) + 1;
        }
        PlayerPrefs.SetInt(EVENT_ID_KEY, eventId);

        return eventId;
    }

    /// <summary>
    /// Games counter read with a 0 default; it is only reported on events sent while the game scene
    /// is current.
    /// </summary>
    public int GetGamesCount()
    {
        if (PlayerPrefs.HasKey(GAMES_COUNT_KEY))
        {
            return PlayerPrefs.GetInt(GAMES_COUNT_KEY);
        }
        return 0;
    }

    /// <summary>
    /// Read-modify-write on PlayerPrefs: a stored 4 becomes 5, and a missing key becomes 1.
    /// </summary>
    public void IncreaseGamesCount()
    {
        int gameCount = GetGamesCount();
        gameCount++;
        PlayerPrefs.SetInt(GAMES_COUNT_KEY, gameCount);
    }

    /// <summary>
    /// Normal-mode tries counter, handled like the games counter.
    /// </summary>
    public int GetNormalModeTriesCount()
    {
        if (PlayerPrefs.HasKey(NORMAL_TRIES_KEY))
        {
            return PlayerPrefs.GetInt(NORMAL_TRIES_KEY);
        }
        return 0;
    }

    public void IncreaseNormalModeTriesCount()
    {
        int tryCount = GetNormalModeTriesCount();
        tryCount++;
        PlayerPrefs.SetInt(NORMAL_TRIES_KEY, tryCount);
    }

    /// <summary>
    /// Inner transaction counter for purchases paid with in-game coins. Callers read it for
    /// event_count and then advance it with IncreaseInnerTransactionId.
    /// </summary>
    public int GetInnerTransactionId()
    {
        if (PlayerPrefs.HasKey(INNER_TRANSACTION_ID_KEY))
        {
            return PlayerPrefs.GetInt(INNER_TRANSACTION_ID_KEY);
        }
        return 0;
    }

    /// <summary>
    /// A missing key counts as 0, so the first increase stores 1.
    /// </summary>
    public void IncreaseInnerTransactionId()
    {
        int transactionId = GetInnerTransactionId();
        transactionId++;
        PlayerPrefs.SetInt(INNER_TRANSACTION_ID_KEY, transactionId);
    }

    /// <summary>
    /// Bonus-use counter read and advanced only by SendUseBonusEvent.
    /// </summary>
    public int GetBonusUsesId()
    {
        if (PlayerPrefs.HasKey(BONUS_USES_ID_KEY))
        {
            return PlayerPrefs.GetInt(BONUS_USES_ID_KEY);
        }
        return 0;
    }

    public void IncreaseBonusUsesId()
    {
        int bonusUsesId = GetBonusUsesId();
        bonusUsesId++;
        PlayerPrefs.SetInt(BONUS_USES_ID_KEY, bonusUsesId);
    }

    /// <summary>
    /// Outer transaction counter shared by successful purchases and tree decor gains, and read by
    /// extra transactions.
    /// </summary>
    public int GetOutTransactionId()
    {
        if (PlayerPrefs.HasKey(OUT_TRANSACTION_ID_KEY))
        {
            return PlayerPrefs.GetInt(OUT_TRANSACTION_ID_KEY);
        }
        return 0;
    }

    public void IncreaseOutTransactionId()
    {
        int transactionId = GetOutTransactionId();
        transactionId++;
        PlayerPrefs.SetInt(OUT_TRANSACTION_ID_KEY, transactionId);
    }

    /// <summary>
    /// Viral counter shared by wall posts, invitations and notification events; each of those reads
    /// it and then advances it.
    /// </summary>
    public int GetViralId()
    {
        if (PlayerPrefs.HasKey(VIRAL_ID_KEY))
        {
            return PlayerPrefs.GetInt(VIRAL_ID_KEY);
        }
        return 0;
    }

    public void IncreaseViralId()
    {
        int count = GetViralId();
        count++;
        PlayerPrefs.SetInt(VIRAL_ID_KEY, count);
    }

    /// <summary>
    /// Callback from the device id bridge; from then on events carry this id instead of the
    /// fallback.
    /// </summary>
    private void OnDeviceIdToken(string id)
    {
        device_id = id;
    }

    /// <summary>
    /// Adds the fields common to every event and is called once per SendEvent, so per-event
    /// settings chosen by the Send methods are never overwritten here apart from the shared
    /// metadata fields.
    /// </summary>
    private void AddEvaTrackerMetadata(AnalyticsEvent @event)
    {
        if (_view.IsSandbox)
        {
            @event.environment = "sandbox";
        }
        else
        {
            @event.environment = "production";
        }
        // The test flag is checked last, so it overrides both sandbox and production: with both
        // flags set the environment is test.
        if (_view.IsTest)
        {
            @event.environment = "test";
        }
        // Until the device id callback delivers a non-empty value, the Unity device identifier is
        // sent in its place.
        if (!string.IsNullOrEmpty(device_id))
        {
            @event.idfv_gadid = device_id;
        }
        else
        {
            // Fallback case when idfv_gadid doesn't return ID
            @event.idfv_gadid = SystemInfo.deviceUniqueIdentifier;
        }
        // The same platform rule as Initialize: anything other than Android gets the iOS app id.
        @event.app_id = Application.platform == RuntimePlatform.Android
            ? _view.AndroidAppId
            : _view.IOSAppId;
        @event.android_id = android_id;
        // Combines version name and version code with a dash, for example 1.2.0-45.
        @event.app_version = string.Format("{0}-{1}", _view.BundleVersion, _view.BundleVersionCode);
        @event.device_language = Application.systemLanguage.ToString();
        @event.device_manufacturer = SystemInfo.deviceModel;
        @event.device_model = SystemInfo.deviceModel;
        @event.screen_resolution = string.Format("{0}x{1}", Screen.width, Screen.height);
        // 0 only when Unity reports no network reachability; any carrier or local network counts
        // as 1.
        @event.device_network = Application.internetReachability == NetworkReachability.NotReachable ? 0 : 1;
        @event.os_name = SystemInfo.operatingSystem;
        @event.os_version = OSVersion;
        // Published after the device fields are set, so a handler reading the event during Publish
        // can see them, but not the game count, install time or profile fields set below.
        EventPublisher.Publish(new Events.WriteAuthPlatformRequested(@event));

        // The games count is added only for events sent while the game scene is current; elsewhere
        // the field keeps its instantiated value.
        if (_scenesController.CurrentScene == SceneId.Game)
        {
            @event.game_count = GetGamesCount();
        }
        @event.install_time = install_time;

        // Profile fields are copied only after AddSocialData has stored a non-null profile.
        if (_profile != null)
        {
            @event.uid = _profile.Uid;
            @event.user_friends_app = app_friends;
            @event.user_friends_invitable = inv_friends;
            @event.user_friends_total = all_friends;
            @event.user_city_app = _profile.City;
            @event.user_age_app = _profile.Age;
            @event.user_country_app = _profile.Country;
            // Sex values 0, 1 and 2 map to z, f and m; any other value leaves the gender field
            // unset.
            switch (_profile.Sex)
            {
                case 0:
                    @event.user_gender_app = "z";
                    break;
                case 1:
                    @event.user_gender_app = "f";
                    break;
                case 2:
                    @event.user_gender_app = "m";
                    break;
            }
        }
    }
}
