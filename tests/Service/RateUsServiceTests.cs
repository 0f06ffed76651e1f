/*
 * Drives RateUsService through the stored work time in an in-memory RateUsInfo, changing that
 * value between calls to move through the days. The dialog is not due at 2.5 days and is due at
 * 3.2. Publishing sends one message and records day 3, which blocks a second show that day. At 37
 * days it is due again, until IsFeedbackAlreadyGiven is set.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Sollenix.Global.Model.Feedback;
using Sollenix.Service.Feedback;
using Sollenix.Service.Session;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The rate-us job (RateUsService over the stored RateUsInfo and the work session): due on the third work day,
    /// once that day, published to the clients; never after feedback was given.
    /// </summary>
    [TestFixture]
    public class RateUsServiceTests
    {
        /// <summary>
        /// The service reads RateUsInfo through this object on each call, so changing the fields
        /// here takes effect at once.
        /// </summary>
        private class State : IRateUsServiceState
        {
            public RateUsInfo RateUsInfo { get; set; }
        }

        /// <summary>
        /// Only Publish does anything, collecting messages so the test can count them; every other
        /// member returns an empty or default value.
        /// </summary>
        private class Clients : ICommunicationService
        {
            public readonly List<ServiceMessage> Published = new List<ServiceMessage>();
            public void Connect(string clientId, ClientIdentity clientIdentity) { }
            public void Disconnect(string clientId, bool isWantStopService = true, bool leaveServiceRunning = true) { }
            public List<ServiceMessage> GetApplicationMessages(string clientId) => new List<ServiceMessage>();
            public void Publish(ServiceMessage message) => Published.Add(message);
            public void Schedule(ServiceMessage message) { }
            public int GetConnectedClientsCount(string clientTypeName) => 0;
            public ClientIdentity GetClientIdentity(string clientId) => null;
            public void Close() { }
        }

        [Test]
        public void DialogIsDueOnTheThirdWorkDayOnceAndNotAfterFeedback()
        {
            // Two and a half days of sessions is short of the third work day, so the first check
            // is false.
            var state = new State { RateUsInfo = new RateUsInfo { SessionsResult = TimeSpan.FromDays(2.5) } };
            var clients = new Clients();
            var service = new RateUsService(new WorkSessionService(), clients, state);

            Assert.IsFalse(service.IsTimeToPublishRateUsDialogMessage());

            state.RateUsInfo.SessionsResult = TimeSpan.FromDays(3.2);
            Assert.IsTrue(service.IsTimeToPublishRateUsDialogMessage());
            // Publishing records the whole-day count, so 3.2 days is stored as 3 and the dialog is
            // no longer due on that day.
            service.PublishRateUsDialogMessage();
            Assert.AreEqual(1, clients.Published.Count);
            Assert.AreEqual(3, state.RateUsInfo.LastShowDialogDaysCount);
            Assert.IsFalse(service.IsTimeToPublishRateUsDialogMessage());

            // At 37 days the last shown day of 3 is long past, so the dialog is due again.
            state.RateUsInfo.SessionsResult = TimeSpan.FromDays(37);
            Assert.IsTrue(service.IsTimeToPublishRateUsDialogMessage());
            state.RateUsInfo.IsFeedbackAlreadyGiven = true;
            // Once feedback is given the dialog is never due, whatever the session total.
            Assert.IsFalse(service.IsTimeToPublishRateUsDialogMessage());
        }
    }
}
