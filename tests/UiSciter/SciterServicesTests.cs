/*
 * Checks the Sciter API services that UI scripts call and the callbacks that reach the UI. Each
 * service here is built with no collaborators passed in and reaches its mapping services, window
 * service, user rule client or hub through TinyIoCContainer.Current. Each test therefore registers
 * its own test classes there first, after SetUp has disposed the container. A collaborator that
 * throws shows up as a result with ErrorCode.Error rather than an exception. Service-side hub
 * messages reach the UI as named calls on a CallbackServiceMediator.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.Types;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Events;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using TinyIoC;
using TinyMessenger;
using Exception = System.Exception;

namespace Sollenix.Tests.UiSciter
{
    /// <summary>
    /// The Sciter API services the UI scripts call: each resolves its client services from the
    /// program's container (ClientServiceLocator.IoC) and answers in Sciter types.
    /// </summary>
    [TestFixture]
    public class SciterServicesTests
    {
        /// <summary>
        /// A generic mapping service: SaveFault makes the next save throw, ApplyChanges runs the
        /// action on the held value, and Reload raises Reloaded with it.
        /// </summary>
        private sealed class MappingService<T> : IMappingService<T> where T : Google.Protobuf.IMessage<T>
        {
            public T Value;
            public Exception SaveFault;
            public event EventHandler<T> Reloaded;
            public T GetValue() => Value;
            public void SaveValue(T value) { if (SaveFault != null) throw SaveFault; Value = value; }
            public void ApplyChanges(Action<T> changeAction) => changeAction(Value);
            public void Reload() => Reloaded?.Invoke(this, Value);
            public void Dispose() { }
        }

        /// <summary>
        /// Counts filtering-log openings; setting Fail makes the next opening throw an IOException
        /// instead.
        /// </summary>
        private sealed class WindowsService : IClientUiWindowsService
        {
            public int FilteringLogShown;
            public bool Fail;
            public void ShowFilteringLog() { if (Fail) throw new System.IO.IOException("no window"); FilteringLogShown++; }
            public void ShowFilterEditor(FilterSubscriptionType filterSubscriptionType) { }
            public void ShowFilterEditorById(int filterId, FilterSubscriptionType filterSubscriptionType) { }
            public void HideMainWindow() { }
            public void OpenGmStorageEditor(ExtensionUI extension) { }
            public void OpenExtensionCodeEditor(ExtensionUI extension) { }
            public void OpenAddingFilterDialog(FilterSubscriptionMetaSet filterSubscriptionMetaSet) { }
            public void Dispose() { }
        }

        /// <summary>
        /// Records each add request and always returns the same view-state object, so the test can
        /// check both the request and the returned identity.
        /// </summary>
        private sealed class UserRuleClient : IClientUserRuleService
        {
            public readonly List<AddOrEditUserRuleRequest> Added = new List<AddOrEditUserRuleRequest>();
            public UserRulesViewState UserRulesViewState { get; } = new UserRulesViewState();
            public UserRulesViewState AddOrEditUserRule(AddOrEditUserRuleRequest request) { Added.Add(request); return UserRulesViewState; }
            public UserRulesViewState DeleteUserRule(UserRuleOperationRequest request) => UserRulesViewState;
            public UserRulesViewState GetUserRulesViewState(GetUserRulesViewStateRequest request) => UserRulesViewState;
            public UserRulesViewState SaveUserRules(string rules, UserRulesType type) => UserRulesViewState;
            public UserRulesViewState ImportUserRules(string path, UserRulesType type) => UserRulesViewState;
            public void ExportUserRules(string path, UserRulesType type) { }
            public UserRulesViewState DeleteAllUserRules(UserRulesType type) => UserRulesViewState;
            public UserRules GetUserRules(UserRulesType type) => new UserRules();
        }

        [SetUp]
        public void SetUp()
        {
            TinyIoCContainer.Current.Dispose();
        }

        [Test]
        public void AdblockingSettingsTab_ReadsAndSavesThroughItsMappingService()
        {
            var settings = new MappingService<AdblockingSettings> { Value = new AdblockingSettings { UserRulesEnabled = true } };
            TinyIoCContainer.Current.Register<IMappingService<AdblockingSettings>>(settings);
            TinyIoCContainer.Current.Register<IClientUiWindowsService>(new WindowsService());
            // The service takes no constructor arguments; it reaches the two registrations above
            // only through the container.
            var service = new AdblockingSettingsService();

            Assert.That(service.GetAdblockingSettings(EmptyValue.Instance).UserRulesEnabled, Is.True);

            var changed = new AdblockingSettings { UserRulesEnabled = false, BasicProtectionEnabled = true };
            Assert.That(service.SetAdblockingSettings(changed).ErrorCode, Is.EqualTo(ErrorCode.Ok));
            // SameAs shows that the object the UI passed in is saved as is.
            Assert.That(settings.Value, Is.SameAs(changed));

            // A failed save reaches the UI as an error result, not as an exception.
            settings.SaveFault = new System.IO.IOException("service gone");
            // The IOException from SaveValue must come back as ErrorCode.Error.
            Assert.That(service.SetAdblockingSettings(new AdblockingSettings()).ErrorCode, Is.EqualTo(ErrorCode.Error));
        }

        [Test]
        public void FilteringLog_OpensTheLogWindow_AndReportsAFailure()
        {
            var windows = new WindowsService();
            TinyIoCContainer.Current.Register<IClientUiWindowsService>(windows);
            var service = new FilteringLogService();

            Assert.That(service.OpenFilteringLog(EmptyValue.Instance).ErrorCode, Is.EqualTo(ErrorCode.Ok));
            Assert.That(windows.FilteringLogShown, Is.EqualTo(1));

            windows.Fail = true;
            // The IOException thrown by the window service becomes ErrorCode.Error for the caller.
            Assert.That(service.OpenFilteringLog(EmptyValue.Instance).ErrorCode, Is.EqualTo(ErrorCode.Error));
        }

        [Test]
        public void UserRuleEditor_AddsTheRuleThroughTheClient_AndKeepsTheRequest()
        {
            var client = new UserRuleClient();
            var requests = new MappingService<AddOrEditUserRuleRequest>();
            TinyIoCContainer.Current.Register<IClientUserRuleService>(client);
            TinyIoCContainer.Current.Register<IMappingService<AddOrEditUserRuleRequest>>(requests);
            var service = new UserRuleService();
            var request = new AddOrEditUserRuleRequest();

            // The result bundles an ErrorCode result with the editor view state returned by the
            // client.
            var result = service.AddOrEditUserRule(request);

            Assert.That(result.Result.ErrorCode, Is.EqualTo(ErrorCode.Ok));
            Assert.That(result.EditorViewState, Is.SameAs(client.UserRulesViewState));
            Assert.That(client.Added, Is.EqualTo(new[] { request }));
            // The request is also stored in its mapping service, besides being sent to the client.
            Assert.That(requests.Value, Is.SameAs(request));
        }

        [Test]
        public void ServiceRuleChange_ReachesTheUiAsTheRulesTypeOfItsFilter()
        {
            var hub = new TinyMessengerHub();
            TinyIoCContainer.Current.Register<ITinyMessengerHub>(hub);
            var mediator = new CallbackServiceMediator();
            var calls = new List<KeyValuePair<string, object[]>>();
            // Attach receives each callback the mediator passes on, as a method name and its
            // argument array.
            mediator.Attach((method, arguments) => calls.Add(new KeyValuePair<string, object[]>(method, arguments)));
            // The messages published inside the block are delivered, so the callback service has
            // subscribed to the hub by the time its constructor returns.
            using (new UserRuleCallbackService(mediator))
            {
                // A Dns filter change must map to the Dns rules type and a Standard one to
                // Adblocking, in publish order.
                hub.Publish(new ServiceFilterRuleChangedMessage(FilterSubscriptionType.Dns));
                hub.Publish(new ServiceFilterRuleChangedMessage(FilterSubscriptionType.Standard));
            }

            Assert.That(calls.Count, Is.EqualTo(2));
            // Callback method names are qualified by the callback service's class name.
            Assert.That(calls[0].Key, Is.EqualTo("UserRuleCallbackService.OnUserRuleViewStateChanged"));
            Assert.That(((UserRulesViewStateChangedType)calls[0].Value[0]).Type, Is.EqualTo(UserRulesType.Dns));
            Assert.That(((UserRulesViewStateChangedType)calls[1].Value[0]).Type, Is.EqualTo(UserRulesType.Adblocking));
        }

        [Test]
        public void CallbacksProvider_ListsEachCallbackServiceTheHostBinds()
        {
            // The callback service types the host binds, read from a freshly built provider.
            var types = new SciterCallbacksProvider().ApiCallbackTypes;

            Assert.That(types, Is.Unique);
            // Every listed type derives from BaseCallbackService, and no type appears twice.
            Assert.That(types, Has.All.Matches<Type>(type => typeof(BaseCallbackService).IsAssignableFrom(type)));
            Assert.That(types, Does.Contain(typeof(UserRuleCallbackService)).And.Contain(typeof(AdblockingSettingsCallbackService)));
        }
    }
}
