using System;
using NUnit.Framework;
using Sollenix.Service.Mappers.Obsolete;
using GlobalTelemetrySettings = Sollenix.Global.Model.Settings.TelemetrySettings;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class ServiceMapperTests
    {
        [Test]
        public void TelemetryMapperRoundTripsTheFirstRunDateThroughTheAutoMapper()
        {
            var mapper = new TelemetrySettingsMapper();
            var firstRun = new DateTime(2023, 5, 6, 7, 8, 9, DateTimeKind.Utc);

            var service = mapper.Map(new GlobalTelemetrySettings { AppId = "app", FirstRunDateUtc = firstRun });
            var back = mapper.Map(service);

            Assert.AreEqual(firstRun, back.FirstRunDateUtc);
        }
    }
}
