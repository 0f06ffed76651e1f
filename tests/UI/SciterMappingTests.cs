/*
 * Exercises the UI mapping layer without a running screen. It covers mappers registered in
 * TinyIoCContainer.Current, extension conversions between stored numbers and Sciter enums,
 * OperationHelper's translation of exceptions into error codes, and a consumer writing a screen
 * model back through StatisticsSettingsStorage. The service client is replaced by a RealProxy that
 * answers the two statistics calls and fails the test on any other call. The last test therefore
 * shows that the consumer reaches the service only through SetStatisticsSettings. Registrations go
 * into the shared current container, so they stay in place for later tests in the same run.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers;
using Sollenix.UI.SciterMapping.Mapping;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using TinyIoC;
using TinyMessenger;
using Sc = SolleNix.Sciter.Types;
using StatisticsSettings = Sollenix.Global.Model.Statistics.StatisticsSettings;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The UI's models and the Sciter screen types: mappers resolved from the container the way
    /// ClientServiceLocator registers them, SciterConversionHelper's conversions, and a screen model
    /// consumed into the service's settings.
    /// </summary>
    [TestFixture]
    public class SciterMappingTests
    {
        [Test]
        public void ParentalControlUsersMapToTheScreenAndBack()
        {
            // The registration comes before the mapper is built and used;
            // ParentalControlSettingsMapper is created with no arguments, so in this test the user
            // mapper reaches it only through the container.
            TinyIoCContainer.Current.Register<IMapper<WindowsUser, Sc.User>, WindowsUserToUserMapper>();
            var mapper = new ParentalControlSettingsMapper();
            // The list holds a null entry next to the real user; the screen list is expected to
            // leave it out, so Count is 1.
            var settings = new ParentalControlSettings
            {
                ManagedUsers = new List<WindowsUser> { new WindowsUser { Name = "kid", IsProtected = true }, null }
            };

            var screen = mapper.Map(settings);
            Assert.AreEqual(1, screen.Users.Count);
            Assert.AreEqual("kid", screen.Users[0].UserName);
            // The stored user's IsProtected shows on the screen as Enabled.
            Assert.IsTrue(screen.Users[0].Enabled);

            screen.Users[0].Enabled = false;
            var back = new ParentalControlSettings();
            // The two-argument Map writes into the object it is given; clearing Enabled on the
            // screen comes back as IsProtected false.
            mapper.Map(screen, back);
            Assert.AreEqual("kid", back.ManagedUsers[0].Name);
            Assert.IsFalse(back.ManagedUsers[0].IsProtected);
        }

        [Test]
        public void ConversionsBetweenStoredValuesAndScreenEnums()
        {
            // Stored update periods are in seconds: 6L * 3600 is 21600, which maps to Hour6 and
            // back again.
            Assert.AreEqual(Sc.FilterUpdateInterval.Hour6, (6L * 3600).ToSciter());
            Assert.AreEqual(6L * 3600, Sc.FilterUpdateInterval.Hour6.FromSciter());
            Assert.AreEqual(Sc.FilterUpdateInterval.Disabled, 0L.ToSciter());
            // Two hours, 7200 seconds, has no option of its own and falls to Disabled, the same as
            // zero. A negative period is not a key of the lookup and throws KeyNotFoundException.
            Assert.AreEqual(Sc.FilterUpdateInterval.Disabled, (2L * 3600).ToSciter(), "a period with no listed option shows as never");
            Assert.Throws<KeyNotFoundException>(() => (-1L).ToSciter());

            // Themes map by their stored integer: 2 becomes Dark, and Auto goes back to 0.
            Assert.AreEqual(Sc.ColorTheme.Dark, 2.ToSciter());
            Assert.AreEqual(0, Sc.ColorTheme.Auto.FromSciter());
            Assert.AreEqual(Sollenix.Commons.Model.Statistics.Period.Week, Sc.StatisticsPeriod._7Days.MapFromSciter());
            // An Unknown screen period maps to Day instead of failing.
            Assert.AreEqual(Sollenix.Commons.Model.Statistics.Period.Day, Sc.StatisticsPeriod.Unknown.MapFromSciter());
        }

        [Test]
        public void AFailedServiceCallBecomesAnErrorResultWithTheFallbackValue()
        {
            // A body that returns normally gives ErrorCode.Ok.
            Assert.AreEqual(Sc.ErrorCode.Ok, OperationHelper.Run(() => { }).ErrorCode);

            var failed = OperationHelper.Run(() => throw new System.InvalidOperationException());
            // InvalidOperationException is reported as UnsupportedFeature instead of the general
            // Error.
            Assert.AreEqual(Sc.ErrorCode.UnsupportedFeature, failed.ErrorCode);
            Assert.AreEqual(Sc.ErrorCode.Error, OperationHelper.Run(() => throw new System.IO.IOException()).ErrorCode, "an unlisted exception is a general error");

            var fallback = new Sc.FilterRules();
            // The overload with a fallback factory still reports Error, and its result carries
            // exactly the object the factory returned.
            var rules = OperationHelper.Run(() => throw new System.Exception(), () => fallback);
            Assert.AreEqual(Sc.ErrorCode.Error, rules.OperationResult.ErrorCode);
            Assert.AreSame(fallback, rules.FilterRules);
        }

        /// <summary>The service side of IUiApplicationApiClient for statistics settings.</summary>
        private sealed class ServiceSide : RealProxy
        {
            /// <summary>
            /// Holds every StatisticsSettings passed to SetStatisticsSettings, in call order.
            /// </summary>
            public readonly List<StatisticsSettings> Saved = new List<StatisticsSettings>();

            public ServiceSide() : base(typeof(IUiApplicationApiClient))
            {
            }

            /// <summary>
            /// Dispatches by method name. The getter answers with statistics enabled, the setter
            /// records its argument and returns null, and any other method fails the test.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "GetStatisticsSettings")
                    result = new StatisticsSettings { StatisticsEnabled = true };
                else if (call.MethodName == "SetStatisticsSettings")
                    Saved.Add((StatisticsSettings)call.Args[0]);
                else
                    Assert.Fail("Unexpected call " + call.MethodName);
                // There are no out arguments; the original call message is passed so that the
                // return is matched to its call.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Test]
        public void ScreenStatisticsSettingsAreSavedThroughTheServiceClient()
        {
            // The mapping registration is in place before the storage loads or the consumer
            // writes.
            TinyIoCContainer.Current.Register<IMapper<StatisticsSettings, Sc.StatisticsSettings>, AutoMapper<StatisticsSettings, Sc.StatisticsSettings>>();
            var service = new ServiceSide();
            var storage = new StatisticsSettingsStorage(new TinyMessengerHub(), (IUiApplicationApiClient)service.GetTransparentProxy());
            // Reload pulls enabled settings from GetStatisticsSettings first, so the consumed
            // screen model changes a known value from true to false.
            storage.Reload();

            new StatisticsSettingsScConsumer(storage).Consume(new Sc.StatisticsSettings { StatisticsEnabled = false });

            Assert.AreEqual(1, service.Saved.Count);
            Assert.IsFalse(service.Saved[0].StatisticsEnabled);
            // The storage's cached copy follows the save as well, not only the service.
            Assert.IsFalse(storage.GetValue().StatisticsEnabled);
        }
    }
}
