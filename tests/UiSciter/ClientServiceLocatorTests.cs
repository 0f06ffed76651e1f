using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using Sollenix.UI;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.Events;
using Sollenix.UI.Toast;
using SolleNix.Utils.UI.Wpf;
using TinyIoC;
using TinyMessenger;

namespace Sollenix.Tests.UiSciter
{
    /// <summary>
    /// The UI's start as 018's App runs it: its UI services first, then ClientServiceLocator.RegisterServices
    /// (client services, storages, mappers, mediator types) and RegisterSciterEntities; the Sciter API and
    /// callback services then resolve from the locator's container.
    /// </summary>
    [TestFixture]
    public class ClientServiceLocatorTests
    {
        private sealed class UiThread : IUiThreadDispatcher
        {
            public void BeginInvoke(Delegate method, params object[] parameters) => method.DynamicInvoke(parameters);
            public void Invoke(Delegate method, params object[] parameters) => method.DynamicInvoke(parameters);
            public bool CheckAccess() => true;
        }

        private sealed class Toasts : IToastNotificationManager
        {
            public ObservableCollection<ToastNotification> History { get; } = new ObservableCollection<ToastNotification>();
            public void Show(ToastNotification toastNotification) => History.Add(toastNotification);
            public void ShowLastNotification() { }
        }

        private sealed class AppState : IClientAppStateControlService
        {
            public void CloseApp(bool isWantStopFiltering = true, bool leaveServiceRunning = true) { }
            public void RestartApp() { }
        }

        [SetUp]
        public void SetUp()
        {
            TinyIoCContainer.Current.Dispose();
        }

        /// <summary>
        /// Under Mono, ClientFilterSubscriptionService's constructor can't run (it shares its collection with
        /// WPF bindings, BindingOperations, which Mono lacks): the container is handed an instance built without
        /// it, as RegisterServices would resolve it. The service client takes its mutex on this test's thread.
        /// </summary>
        [Test]
        public void RegisterServices_BuildsTheContainer_TheSciterServicesResolve_TheRouterTakesAnOpenedTabToTheUi()
        {
            WpfUtils.SetDispatcher(System.Windows.Threading.Dispatcher.CurrentDispatcher);
            var ioc = ClientServiceLocator.IoC;
            var hub = new TinyMessengerHub();
            var mediator = new CallbackServiceMediator();
            var calls = new List<Tuple<string, object>>();
            mediator.Attach((method, arguments) => calls.Add(Tuple.Create(method, arguments[0])));
            ioc.Register<ITinyMessengerHub>(hub);
            ioc.Register<IUiThreadDispatcher>(new UiThread());
            ioc.Register<ICallbackServiceMediator>(mediator);
            ioc.Register<IClientAppStateControlService>(new AppState());
            ioc.Register<IToastNotificationManager>(new Toasts());
            ioc.Register((ClientFilterSubscriptionService)FormatterServices.GetUninitializedObject(typeof(ClientFilterSubscriptionService)));

            typeof(ClientServiceLocator).GetMethod("RegisterServices", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { "session key" });
            ClientServiceLocator.RegisterSciterEntities();

            Assert.IsInstanceOf<SollenixVpnSettingsService>(ioc.Resolve<ISollenixVpnSettingsService>());
            Assert.IsInstanceOf<RateUsService>(ioc.Resolve<IRateUsService>());
            Assert.IsInstanceOf<RouterCallbackService>(ioc.Resolve<IRouterCallbackService>());
            Assert.AreSame(ioc.Resolve<SciterCallbacksProvider>(), ioc.Resolve<SciterCallbacksProvider>());
            hub.Publish(new ClientTabChangedMessage(RouteName.ProtectionAdBlocking));

            Assert.AreEqual(1, calls.Count);
            Assert.That(calls[0].Item1, Does.EndWith("OnTabChanged"));
            Assert.AreEqual(RouteName.ProtectionAdBlocking, ((RouteItem)calls[0].Item2).Tab);
        }
    }
}
