/*
 * Builds the payment bindings of GlobalInstaller's non-Android path in a fresh container, then
 * buys a shop item through IPaymentController and checks the wallet, the OnItemPurchased event,
 * the windows opened and the tracked events. Services the payment code only calls are
 * DispatchProxy recorders whose arguments the tests read afterwards. The constructor clears the
 * OpenIAB and EventTracker records before each test, and the explicit Dispose tears down the
 * container before TestWorld's cleanup. A last test serves purchase records from a local HTTP
 * listener that the googleapis host is mapped to.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using OnePF;
using Payment;
using UnityEngine;
using Windows;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class PaymentTests : TestWorld, IDisposable
    {
        /// <summary>
        /// Stands in for a service the payment code only calls: records each call, answers defaults.
        /// </summary>
        public class Recorder : DispatchProxy
        {
            /// <summary>
            /// One entry per call, holding only the arguments; the method called is not kept.
            /// </summary>
            public readonly List<object[]> Calls = new List<object[]>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                Calls.Add(args);
                // Value types get their default, such as 0 or false, from Activator; void and
                // reference returns get null.
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        /// <summary>
        /// DispatchProxy.Create returns a generated type derived from Recorder, which is why the
        /// tests cast through object to reach Calls.
        /// </summary>
        readonly IWindowsController _windows = DispatchProxy.Create<IWindowsController, Recorder>();
        DiContainer _container;

        public PaymentTests()
        {
            // xUnit builds a new instance per test, so this clears what earlier tests left in the
            // static purchase and tracker records.
            OpenIAB.StubReset();
            EventTracker.StubSent.Clear();
        }

        void IDisposable.Dispose()
        {
            // Null when the test never called StartGame, as in the purchase record check.
            if (_container != null)
                _container.DisposeAll();
            // TestWorld's public Dispose, run only after the container is gone: it resets the
            // engine and deletes this test's prefs file.
            Dispose();
        }

        /// <summary>
        /// GlobalInstaller.BindPayment off Android, with the analytics controller it reports to.
        /// </summary>
        void BindPayment(DiContainer container)
        {
            BindEventBus(container);
            container.Bind<AnalyticsView>().ToSingleInstance(new GameObject("AnalyticsView").AddComponent<AnalyticsView>());
            container.Bind<DeviceIdBridge>().ToSingleInstance(new GameObject("DeviceIdBridge").AddComponent<DeviceIdBridge>());
            container.Bind<Tree.TreeDecorDataView>().ToSingleInstance(new GameObject("TreeDecorDataView").AddComponent<Tree.TreeDecorDataView>());
            container.Bind<ISocialController>().ToSingleInstance(DispatchProxy.Create<ISocialController, Recorder>());
            container.Bind<IScenesController>().ToSingleInstance(DispatchProxy.Create<IScenesController, Recorder>());
            container.Bind<SceneParamsRepository>().ToSingle();
            container.BindAllInterfacesToSingle<AnalyticsController>();
            // The recorder kept in a field, so the tests can read which windows were opened.
            container.Bind<IWindowsController>().ToSingleInstance(_windows);
            container.Bind<PurchasesDatabase>().ToSingle();
            container.Bind<IPaymentCheck>().ToSingle<DefaultPaymentCheck>();
            container.BindAllInterfacesToSingle<OpenIABShopController>();
            container.BindAllInterfacesToSingle<PaymentController>();
        }

        IPaymentController StartGame()
        {
            // The container is built before the options and user data are loaded, and the payment
            // controller is resolved only after both.
            _container = SceneCompositionRoot.Run(null, new Bindings(BindPayment));
            UserDataHolder.LoadOptions();
            UserDataHolder.LoadUserData();
            return _container.Resolve<IPaymentController>();
        }

        static int[] Wallet()
        {
            // Order the asserts index by: coins, lives, then the Single, Line and Mixer bonuses.
            return new[] { UserDataHolder.GetCoins(), UserDataHolder.GetLives(), UserDataHolder.GetBonus(BonusType.Single), UserDataHolder.GetBonus(BonusType.Line), UserDataHolder.GetBonus(BonusType.Mixer) };
        }

        [Fact]
        public void UnpaidPurchaseGrantsNothingAndShowsPurchaseFailed()
        {
            IPaymentController payment = StartGame();
            var purchased = new List<ShopType>();
            payment.OnItemPurchased += purchased.Add;
            int[] before = Wallet();

            // StubPays is left false after the reset, so this purchase goes unpaid.
            payment.PurchaseItem(ShopType.Action_1__01__Novice);

            Assert.Equal(before, Wallet());
            Assert.Empty(purchased);
            // Exactly one window call: a NoConnection window whose parameters say PurchaseFailed.
            object[] open = Assert.Single(((Recorder) (object) _windows).Calls);
            Assert.Equal(WindowType.NoConnection, open[0]);
            Assert.Equal(NoConnectionWindowType.PurchaseFailed, ((NoConnectionWindowParams) open[1]).Type);
            Assert.Contains(EventTracker.StubSent, json => json.Contains("canceled transaction"));
        }

        [Fact]
        public void PaidPurchaseIsCheckedAndCreditedOnce()
        {
            IPaymentController payment = StartGame();
            var purchased = new List<ShopType>();
            payment.OnItemPurchased += purchased.Add;
            int[] before = Wallet();
            OpenIAB.StubPays = true;

            payment.PurchaseItem(ShopType.Action_1__01__Novice);

            // This pack adds 500 coins and one Single and one Line bonus; lives and Mixer stay as
            // they were.
            Assert.Equal(new[] { before[0] + 500, before[1], before[2] + 1, before[3] + 1, before[4] }, Wallet());
            Assert.Equal(new[] { ShopType.Action_1__01__Novice }, purchased);
            // The product is consumed under its lower-case id, which leaves nothing owned.
            Assert.Contains("consumeProduct action_1__01__novice", OpenIAB.StubCalls);
            Assert.Empty(OpenIAB.StubOwned.GetAllPurchases());
            Assert.Empty(((Recorder) (object) _windows).Calls);
        }

        [Fact]
        public void GooglePlayCheckReadsThePurchaseRecord()
        {
            var listener = new HttpListener();
            // A random port from 20000 to 39999; the listener accepts any host name on it.
            int port = new System.Random().Next(20000, 40000);
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // Answers one request only: the exact product and token path gets purchaseState 0 and
            // consumptionState 0, any other path gets purchaseState 1.
            listener.BeginGetContext(r =>
            {
                HttpListenerContext context = listener.EndGetContext(r);
                byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath.EndsWith("/purchases/products/coins_1__02/tokens/t1")
                    ? "{\"purchaseState\":0,\"consumptionState\":0}" : "{\"purchaseState\":1}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }, null);
            // Sends requests for the googleapis host to the local listener; the mapping is removed
            // again in finally, even on failure.
            WWW.HostMap["www.googleapis.com"] = "127.0.0.1:" + port;
            try
            {
                var check = new GooglePlayPaymentCheck(new GameObject("AsyncProcessor").AddComponent<AsyncProcessor>());
                IPaymentCheckResult result = null;
                check.OnPaymentCheckFinished += r => result = r;

                check.CheckPayment(new GooglePlayPaymentCheckItem(new Purchase { Sku = "coins_1__02", Token = "t1", OrderId = "o1" }, 1.99f));
                // The check waits in game time and the answer comes in real time.
                for (int i = 0; i < 1500 && result == null; i++)
                {
                    System.Threading.Thread.Sleep(5);
                    Engine.Frame();
                }

                // The check must report Success and carry the order id given in the Purchase.
                Assert.Equal(PaymentCheckResultCode.Success, result.GetCode());
                Assert.Equal("o1", result.GetItem().GetOrderId());
            }
            finally
            {
                WWW.HostMap.Remove("www.googleapis.com");
                listener.Close();
            }
        }
    }
}
