using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Threading;
using NUnit.Framework;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Commons.Model.Enums;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.ViewModel.FilteringLog;
using TinyMessenger;

namespace Sollenix.Tests.UiViewModels
{
    /// <summary>
    /// The filtering log window's view model: records the client's filtering log service publishes
    /// fill the log, the details tabs follow the selected record, and a rule added from a record
    /// goes to the user rules and is checked against the shown records.
    /// </summary>
    [TestFixture]
    public class FilteringLogTests
    {
        /// <summary>The client filtering log service: answers by method name and records the calls.</summary>
        private sealed class FilteringLogServiceSide : RealProxy
        {
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

            public FilteringLogServiceSide() : base(typeof(IClientFilteringLogService))
            {
            }

            public IClientFilteringLogService Service => (IClientFilteringLogService)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                Answers.TryGetValue(call.MethodName, out var result);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            public IMethodCallMessage Call(string name) => Calls.Single(call => call.MethodName == name);
        }

        [SetUp]
        public void UseThisThreadsDispatcher() => WpfUtils.SetDispatcher(Dispatcher.CurrentDispatcher);

        [TearDown]
        public void DropDispatcher() => WpfUtils.SetDispatcher(null);

        [Test]
        public void PublishedRecordsFillTheLogAndARuleAddedFromTheSelectedOneIsCheckedAgainstThem()
        {
            var side = new FilteringLogServiceSide();
            var hub = new TinyMessengerHub();
            var log = new FilteringLogViewModel(side.Service, hub);
            Assert.That(side.Call("SetFilteringLogStatus").Args[0], Is.True);

            var record = new LogRecordUI { RequestId = 7, Url = "https://ads.example.org/banner.js" };
            hub.Publish(new NewLogRecordUIMessage(new List<LogRecordUI> { record }));
            Assert.That(log.Records, Is.EqualTo(new[] { record }));

            log.SelectedRecord = record;
            var general = log.DetailsViewModels.OfType<GeneralFilteringLogDetailsViewModel>().Single();
            Assert.That(general.SelectedRecord, Is.SameAs(record));

            side.Answers["GetGeneratedRuleTemplates"] = new GeneratedRuleTemplates
            {
                Templates = new List<string> { "||ads.example.org^" },
                RequiredOptions = RuleGenerationOptions.Important,
                SuggestedOptions = RuleGenerationOptions.Thirdparty
            };
            side.Answers["GetGeneratedRule"] = "||ads.example.org^$important,third-party";
            general.BlockRequestCommand.Execute(null);

            Assert.That(side.Call("GetGeneratedRule").Args,
                Is.EqualTo(new object[] { "||ads.example.org^", RuleGenerationOptions.Important | RuleGenerationOptions.Thirdparty }));
            Assert.That(side.Call("AddUserFilterRule").Args[0], Is.EqualTo("||ads.example.org^$important,third-party"));
            var postApply = side.Call("UpdatePostApplyRules");
            Assert.That(postApply.Args[0], Is.EqualTo(new[] { record }));
            Assert.That(postApply.Args[1], Is.EqualTo("||ads.example.org^$important,third-party"));

            log.Dispose();
            Assert.That(side.Calls.Last().MethodName, Is.EqualTo("SetFilteringLogStatus"));
            Assert.That(side.Calls.Last().Args[0], Is.False);
        }

        [Test]
        public void ARecordWithoutRuleTemplatesAddsNoRule()
        {
            var side = new FilteringLogServiceSide();
            var log = new FilteringLogViewModel(side.Service, new TinyMessengerHub());
            log.SelectedRecord = new LogRecordUI { RequestId = 8 };

            log.DetailsViewModels.OfType<GeneralFilteringLogDetailsViewModel>().Single().UnblockRequestCommand.Execute(null);

            Assert.That(side.Calls.Select(call => call.MethodName), Has.None.EqualTo("AddUserFilterRule"));
        }
    }
}
