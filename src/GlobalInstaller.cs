/*
 * Registers the global services with the Zenject container. Most controllers are bound as one
 * shared instance behind all of their interfaces. Each view is bound to the existing object
 * returned by Finder.Find, so the container does not create views. Payment, ads and social
 * adapters are grouped into helper methods called from InstallBindings, and the payment check is
 * chosen by platform. ExecutionOrderInstaller.BindPriority gives a few controllers explicit
 * priority numbers.
 */
using UnityEngine;
using Zenject;

public class GlobalInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // The event subscriptions and the publisher each become one instance, shared by every
        // interface they implement.
        Container.BindAllInterfacesToSingle<EventSubscriptions>();

        Container.BindAllInterfacesToSingle<EventPublisher>();

        // ToSingleInstance registers an object that already exists, so every injection of
        // AsyncProcessor receives that same object instead of one the container builds.
        Container.Bind<AsyncProcessor>()
                 .ToSingleInstance(Finder.Find<AsyncProcessor>());

        // The priority binding is separate from the singleton binding that follows. The -99 here
        // is one above the -100 given to AnalyticsController and AppsFlyerController.
        ExecutionOrderInstaller.BindPriority<ApplicationController>(Container, -99);

        Container.BindAllInterfacesToSingle<ApplicationController>();

        Container.Bind<ApplicationView>()
                 .ToSingleInstance(Finder.Find<ApplicationView>());

        ExecutionOrderInstaller.BindPriority<AnalyticsController>(Container, -100);

        Container.BindAllInterfacesToSingle<AnalyticsController>();

        Container.Bind<AnalyticsView>()
                 .ToSingleInstance(Finder.Find<AnalyticsView>());

        Container.Bind<DeviceIdBridge>()
                 .ToSingleInstance(Finder.Find<DeviceIdBridge>());

        Container.BindAllInterfacesToSingle<LanguageController>();

        Container.Bind<LanguageView>()
                 .ToSingleInstance(Finder.Find<LanguageView>());

        BindPayment();

        Container.BindAllInterfacesToSingle<NotificationSender>();

        Container.Bind<NotificationSenderView>()
                 .ToSingleInstance(Finder.Find<NotificationSenderView>());

        // LocalNotificationManager, SceneParamsRepository, ServerController, ServerConnector and
        // CrossPromoAnalyticsController are bound by class only, with no interface bindings, so
        // consumers must request the class itself.
        Container.Bind<LocalNotificationManager>().ToSingle();

        BindAds();

        Container.BindAllInterfacesToSingle<ScenesController>();

        Container.Bind<ScenesView>()
                 .ToSingleInstance(Finder.Find<ScenesView>());

        Container.Bind<SceneParamsRepository>().ToSingle();

        Container.BindAllInterfacesToSingle<WindowsController>();

        Container.Bind<WindowsView>()
                 .ToSingleInstance(Finder.Find<WindowsView>());

        Container.BindAllInterfacesToSingle<SocialController>();

        Container.Bind<SocialView>()
                 .ToSingleInstance(Finder.Find<SocialView>());

        Container.Bind<ServerController>().ToSingle();

        Container.Bind<ServerView>()
                 .ToSingleInstance(Finder.Find<ServerView>());

        // RequestController is bound through its interfaces and also as its own class, so it can
        // be requested either way. SoundController, AvatarController, CrossPromoController,
        // OfferWallController, AppsFlyerController and FBStatController use the same pair of
        // bindings.
        Container.BindAllInterfacesToSingle<RequestController>();

        Container.Bind<RequestController>().ToSingle();

        Container.Bind<RequestView>()
                 .ToSingleInstance(Finder.Find<RequestView>());

        Container.Bind<ServerConnector>().ToSingle();

        Container.BindAllInterfacesToSingle<SoundController>();
        Container.Bind<SoundController>().ToSingle();

        Container.Bind<SoundView>()
                 .ToSingleInstance(Finder.Find<SoundView>());

        Container.BindAllInterfacesToSingle<MusicController>();

        Container.Bind<MusicView>()
                 .ToSingleInstance(Finder.Find<MusicView>());

        Container.BindAllInterfacesToSingle<AvatarController>();
        Container.Bind<AvatarController>().ToSingle();

        BindSocialAdapters();

        Container.BindAllInterfacesToSingle<CrossPromoController>();
        Container.Bind<CrossPromoController>().ToSingle();

        Container.BindAllInterfacesToSingle<IntegrationController>();

        Container.Bind<IntegrationView>()
                 .ToSingleInstance(Finder.Find<IntegrationView>());

        Container.BindAllInterfacesToSingle<ViralController>();

        Container.BindAllInterfacesToSingle<ActionsController>();

        Container.Bind<ActionsView>()
                 .ToSingleInstance(Finder.Find<ActionsView>());

        Container.BindAllInterfacesToSingle<LevelLoadingController>();

        Container.BindAllInterfacesToSingle<RemoteLevelLoadingController>();

        Container.BindAllInterfacesToSingle<OfferWallController>();
        Container.Bind<OfferWallController>().ToSingle();

        Container.Bind<OfferWallView>()
                 .ToSingleInstance(Finder.Find<OfferWallView>());

        Container.Bind<CrossPromoAnalyticsController>().ToSingle();

        ExecutionOrderInstaller.BindPriority<AppsFlyerController>(Container, -100);
        Container.BindAllInterfacesToSingle<AppsFlyerController>();
        Container.Bind<AppsFlyerController>().ToSingle();

        Container.BindAllInterfacesToSingle<UserDataHolder>();

        Container.BindAllInterfacesToSingle<TaskGraphicsController>();

        Container.BindAllInterfacesToSingle<FBStatController>();
        Container.Bind<FBStatController>().ToSingle();

        // Each closed generic type is its own binding key, so this Tree17Data holder and the
        // RewardsData holder at the end are separate singletons.
        Container.Bind<PlayerPrefsDataHolder<TreeData.Tree17Data>>().ToSingle();
        Container.BindAllInterfacesToSingle<TreeData.Tree17DataController>();

        Container.Bind<Tree.TreeDecorDataView>()
                 .ToSingleInstance(Finder.Find<Tree.TreeDecorDataView>());

        Container.Bind<Payment.PurchasesDatabase>().ToSingle();

        Container.BindAllInterfacesToSingle<RewardsController>();

        Container.Bind<RewardsView>()
                 .ToSingleInstance(Finder.Find<RewardsView>());

        Container.Bind<RewardsPanel>()
                 .ToSingleInstance(Finder.Find<RewardsPanel>());

        Container.Bind<PlayerPrefsDataHolder<RewardsData>>().ToSingle();
    }

    private void BindAds()
    {
        // UnityAdsController is the only ads binding, and it is registered through its interfaces.
        Container.BindAllInterfacesToSingle<UnityAdsController>();
    }

    private void BindSocialAdapters()
    {
        // These are three conditional bindings for the same BaseSocialAdapter contract. The
        // concrete adapter a class receives depends on whether it is being injected into
        // GetVkAdapter, GetFbAdapter or GetOkAdapter. Because they are transient, every injection
        // constructs a new adapter.
        Container.Bind<BaseSocialAdapter>()
                 .ToTransient<VKMobileAdapter>()
                 .WhenInjectedInto<EventHandlers.IntegrationEventHandlers.GetVkAdapter>();

        Container.Bind<BaseSocialAdapter>()
                 .ToTransient<FacebookMobileAdapter>()
                 .WhenInjectedInto<EventHandlers.IntegrationEventHandlers.GetFbAdapter>();

        Container.Bind<BaseSocialAdapter>()
                 .ToTransient<OKMobileAdapter>()
                 .WhenInjectedInto<EventHandlers.IntegrationEventHandlers.GetOkAdapter>();
    }

    private void BindPayment()
    {
        // Application.platform reports the platform the code is running on. Android devices get
        // GooglePlayPaymentCheck, and every other platform gets DefaultPaymentCheck, including the
        // Unity editor even when the build target is Android.
        switch(Application.platform)
        {
            case RuntimePlatform.Android:
                Container.Bind<IPaymentCheck>().ToSingle<GooglePlayPaymentCheck>();
                break;
            default:
                Container.Bind<IPaymentCheck>().ToSingle<DefaultPaymentCheck>();
                break;
        }

        Container.BindAllInterfacesToSingle<Payment.OpenIABShopController>();
        Container.BindAllInterfacesToSingle<Payment.PaymentController>();

        Container.Bind<PaymentView>()
                 .ToSingleInstance(Finder.Find<PaymentView>());
    }
}
