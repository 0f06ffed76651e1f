/*
 * Runs ClientRateUsService and ClientProgramCrashReportService against a RealProxy implementation
 * of IUiApplicationApiClient. The proxy records every call message and returns a preset answer for
 * each method name. The tests then inspect the recorded method names and arguments to see what
 * each service sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using NUnit.Framework;
using SolleNix.Sciter.Types;
using Sollenix.Global.Model.Feedback;
using Sollenix.Ipc.Client;
using Sollenix.Tests.CrashReporter;
using Sollenix.UI.Service.Impl;
using ClientProgramCrashReportService = SolleNix.UI.Service.Impl.ClientProgramCrashReportService;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// Client services of 017 over the UI's service client (IUiApplicationApiClient): what they ask the
    /// service for and what they hand back to it.
    /// </summary>
    [TestFixture]
    public class ClientServicesTests
    {
        /// <summary>The service side of IUiApplicationApiClient: answers by method name and records the calls.</summary>
        internal sealed class ServiceSide : RealProxy
        {
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

            public ServiceSide() : base(typeof(IUiApplicationApiClient))
            {
            }

            public IUiApplicationApiClient Client => (IUiApplicationApiClient)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                // For a method with no preset answer, TryGetValue leaves result null, and that
                // null is what the caller gets back.
                Answers.TryGetValue(call.MethodName, out var result);
                // The reply carries no out arguments and reuses the call's logical call context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Test]
        public void RateUs_OnlyARatedChoiceIsSavedAsFeedbackGiven()
        {
            var service = new ServiceSide();
            // This is the service's current info. The rated path must read it and save it back
            // with the flag set and the day count of 3 kept.
            service.Answers["GetRateUsInfo"] = new RateUsInfo { LastShowDialogDaysCount = 3 };
            var rateUs = new ClientRateUsService(service.Client);

            rateUs.SetResult(new RateUsDialogResult { UserChoice = RateUsDialogUserChoice.RateUsDialogResultSkipedOrCanceled });
            // A skipped or cancelled choice leads to no SetRateUsInfo call at all.
            Assert.That(service.Calls.Select(c => c.MethodName), Has.No.Member("SetRateUsInfo"));

            rateUs.SetResult(new RateUsDialogResult { UserChoice = RateUsDialogUserChoice.RateUsDialogResultRated });
            // Single also checks that the rated choice was saved exactly once; Args[0] is the
            // RateUsInfo sent to the service.
            var saved = (RateUsInfo)service.Calls.Single(c => c.MethodName == "SetRateUsInfo").Args[0];
            Assert.That(saved.IsFeedbackAlreadyGiven, Is.True);
            Assert.That(saved.LastShowDialogDaysCount, Is.EqualTo(3));
        }

        [Test]
        public void UiCrashDump_IsWrittenByTheService()
        {
            // (Sending the report itself needs the crash tags, whose file names are hidden strings: null here.)
            var service = new ServiceSide();
            // The boxed true is what CreateAgentDump returns to the reporter.
            service.Answers["CreateAgentDump"] = true;
            var reporter = new ClientProgramCrashReportService(new CrashReportServiceTests.Configuration(), service.Client);

            // The name and handle arguments are not passed on: the only recorded call carries just
            // the dump path.
            Assert.That(reporter.CreateCrashDump("Sollenix", "C:\\dumps\\ui.dmp", IntPtr.Zero), Is.True);
            var call = service.Calls.Single();
            Assert.That(call.MethodName, Is.EqualTo("CreateAgentDump"));
            Assert.That(call.Args, Is.EqualTo(new object[] { "C:\\dumps\\ui.dmp" }));
        }
    }
}
