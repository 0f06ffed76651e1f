using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using Sollenix.UI;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Service;
using Sollenix.UI.Events;
using Sollenix.UI.Toast;
using TinyIoC;
using TinyMessenger;

namespace Sollenix.Tests.UiSciter
{
    /// <summary>
    /// The UI's start as 018's App runs it: its UI services first, then ClientServiceLocator's registrations;
    /// the Sciter API and callback services then resolve from the locator's container.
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
        /// RegisterServices itself can't run here: ClientFilterSubscriptionService, which it builds at once,
        /// shares its collection with WPF bindings (PresentationFramework, absent under Mono). The Sciter
        /// side is registered by the locator's own RegisterMediatorTypes and RegisterSciterEntities.
        /// </summary>
        [Test]
        public void SciterEntities_ResolveFromTheLocatorsContainer_TheRouterTakesAnOpenedTabToTheUi()
        {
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

            ClientServiceLocator.RegisterMediatorTypes();
            ClientServiceLocator.RegisterSciterEntities();

            Assert.IsInstanceOf<RouterCallbackService>(ioc.Resolve<IRouterCallbackService>());
            Assert.AreSame(ioc.Resolve<SciterCallbacksProvider>(), ioc.Resolve<SciterCallbacksProvider>());
            hub.Publish(new ClientTabChangedMessage(RouteName.ProtectionAdBlocking));

            Assert.AreEqual(1, calls.Count);
            Assert.That(calls[0].Item1, Does.EndWith("OnTabChanged"));
            Assert.AreEqual(RouteName.ProtectionAdBlocking, ((RouteItem)calls[0].Item2).Tab);
        }
    }
}
