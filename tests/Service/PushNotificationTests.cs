/*
 * Serves a fixed notification list from the local HttpPostServer and points the backend client at
 * it through the same developer-config switch the licence test uses. One update check is then run
 * through PushNotificationService. The SavePushNotification calls recorded on the Fake preferences
 * show what was stored: only the entry with an id and no endTime. The config is restored in
 * finally before the asserts run, so a failed assert never leaves it switched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.Application;
using SolleNix.Utils.Client;
using Sollenix.Service.Database;
using Sollenix.Service.License;
using Sollenix.Service.Push;
using Sollenix.Tests.SvcFilter;
using SolleNix.Utils.Dev;
using StandInServers;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The push-notification job (PushNotificationService over the backend client): the backend, a stand-in on
    /// this machine named by the developer config's backend_url, lists the notifications; the valid ones (an id,
    /// not expired) are stored.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class PushNotificationTests
    {
        [Test]
        public void Job_StoresTheBackendsValidNotifications()
        {
            using (var backend = new HttpPostServer())
            {
                // Three entries: a complete one with id n1, one with no notificationID, and one
                // with id "old" and endTime 1000; the asserts expect only n1 to be saved.
                backend.Responses["/GetPushNotifications"] =
                    "[{\"notificationID\":\"n1\",\"title\":\"Offer\",\"documentHtml\":\"<p/>\",\"width\":300,\"height\":200}," +
                    "{\"title\":\"no id\"}," +
                    "{\"notificationID\":\"old\",\"endTime\":1000}]";
                // The Fake records every call made on its Object, and the saved notifications are
                // read from those Calls afterwards.
                var preferences = new Fake<IPreferencesService>();

                var devConfig = (BaseDeveloperConfigUtils)typeof(Domains)
                    .GetField("DevConfig", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var folder = Path.Combine(Path.GetTempPath(), "sollenix-backend-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, BaseDeveloperConfigUtils.CONFIG_FILE_NAME), "{\"backend_url\":\"" + backend.BaseUrl + "\"}");
                var previousFolder = devConfig.ConfigFolder;
                devConfig.ConfigFolder = folder;
                devConfig.Update(true);
                try
                {
                    var service = new PushNotificationService(preferences.Object, new Fake<ICommunicationService>().Object,
                        new BackendClient(), new Fake<ILicenseService>().Object);

                    // A single update check does the fetch, the filtering and the saves in one
                    // call.
                    service.CheckForPushNotificationsUpdates();
                }
                finally
                {
                    devConfig.ConfigFolder = previousFolder;
                    devConfig.Update(true);
                    Directory.Delete(folder, true);
                }

                // Single fails unless exactly one request reached the server, and that request
                // must be a GET.
                Assert.AreEqual("GET", backend.Requests.Single().Method);
                // Each recorded SavePushNotification call is cast back to the PushNotification it
                // received as its first argument.
                var saved = preferences.Calls.Where(c => c.MethodName == nameof(IPreferencesService.SavePushNotification))
                    .Select(c => (PushNotification)c.Args[0]).ToList();
                Assert.AreEqual(new[] { "n1" }, saved.Select(n => n.NotificationId).ToArray());
                // The title must come through unchanged from the JSON.
                Assert.AreEqual("Offer", saved[0].Title);
            }
        }
    }
}
