/*
 * Maps telemetry settings between the global and service models as an AutoMapper subclass. The
 * overrides handle only FirstRunDateUtc, using DateTimeToTimestampMapper to turn it into a
 * timestamp for the service model and back into a DateTime for the global one.
 */
using System;
using Sollenix.Commons.Mapping;
using Models = Sollenix.Service.Models;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Mappers.Obsolete
{
    using ServiceTelemetrySettings = Models.TelemetrySettings;
    using GlobalTelemetrySettings = Global.Model.Settings.TelemetrySettings;

    public class TelemetrySettingsMapper : AutoMapper<GlobalTelemetrySettings, ServiceTelemetrySettings>
    {
        protected override void MapInternal(GlobalTelemetrySettings source, ServiceTelemetrySettings target)
        {
            target.FirstRunDateUtc = DateTimeToTimestampMapper.MapToTimestamp(source.FirstRunDateUtc);
        }

        protected override void MapInternal(ServiceTelemetrySettings source, GlobalTelemetrySettings target)
        {
            target.FirstRunDateUtc = DateTimeToTimestampMapper.MapToDateTime(source.FirstRunDateUtc);
        }
    }
}
