using System;
using System.Collections.ObjectModel;
using System.Reflection;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using Sollenix.UI;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Service;
using Sollenix.UI.Services;
using Sollenix.UI.Toast;
using TinyIoC;
using TinyMessenger;

namespace Sollenix.Tests.UiSciter
{
    /// <summary>
    /// The UI's start as 018's App runs it: its UI services first, then ClientServiceLocator.RegisterServices
    /// (the client services, mappers and mediator types) and RegisterSciterEntities; the Sciter API services
    /// then resolve from the container.
    /// </summary>
    [TestFixture]
    public class ClientServiceLocatorTests
    {
        private sealed class Dispatcher : IUiThreadDispatcher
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

        [Test]
        public void RegisterServices_BuildsTheContainer_TheSciterApiServicesResolveFromIt()
        {
            var ioc = ClientServiceLocator.IoC;
            ioc.Register<ITinyMessengerHub>(new TinyMessengerHub());
            ioc.Register<IUiThreadDispatcher>(new Dispatcher());
            ioc.Register<ICallbackServiceMediator>(new CallbackServiceMediator());
            ioc.Register<Sollenix.UI.StateService.IClientUserPreferencesStateService, ClientUserPreferencesStateService>().AsSingleton();
            ioc.Register<IClientUserPreferencesFilterSubscriptionService, ClientUserPreferencesFilterSubscriptionService>().AsSingleton();
            ioc.Register<IClientUserPreferencesFilteringLogService, ClientUserPreferencesFilteringLogService>().AsSingleton();
            ioc.Register<Sollenix.UI.StateService.IClientUserPreferencesSupportService, ClientUserPreferencesSupportService>().AsSingleton();
            ioc.Register<IClientAppStateControlService>(new AppState());
            ioc.Register<IToastNotificationManager>(new Toasts());

            typeof(ClientServiceLocator).GetMethod("RegisterServices", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { "session key" });
            ClientServiceLocator.RegisterSciterEntities();

            Assert.IsFalse(ClientServiceLocator.IsConnected);
            Assert.IsInstanceOf<AppInfoService>(ioc.Resolve<IAppInfoService>());
            Assert.IsInstanceOf<SollenixVpnSettingsService>(ioc.Resolve<ISollenixVpnSettingsService>());
            Assert.AreSame(ioc.Resolve<SciterServicesProvider>(), ioc.Resolve<SciterServicesProvider>());
        }
    }
}
