/*
 * Generates fake filtering-log records once a second and publishes each one as a
 * NewLogRecordUIMessage on the messenger hub from the service locator. Records get fixed text and
 * random enum values, and some carry a list of fired content rules.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Sollenix.Commons.Network;
using Sollenix.Global.Model.FilteringLog;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using TinyMessenger;

namespace Sollenix.UI.ServiceStub
{
    using Timer = System.Timers.Timer;

    public class StubFilteringLogService
    {
        private Random random = new Random();

        public StubFilteringLogService()
        {
            // Elapsed fires every 1000 ms on a thread-pool thread, starting right away.
            var timer = new Timer(1000);
            timer.Elapsed += OnTimerElapsed;
            timer.Start();
        }

        private ITinyMessengerHub MessengerHub
        {
            // Resolved again on every access, so each record goes to whatever hub the container
            // returns at that moment.
            get { return ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>(); }
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Any exception while building or publishing is swallowed, so a failing tick yields no
            // record and later ticks still run.
            try
            {
                var record = new LogRecordUI();

                // Next(3) yields 0, 1 or 2, so about one record in three is third-party.
                record.IsThirdParty = random.Next(3) == 1;

                record.Url = "http://someUrl";
                record.Type = GetRandomEnumValue<ContentType>();
                record.Source = "Some source";

                record.LogRecordType = GetRandomEnumValue<LogRecordType>();

                // Same one-in-three chance. Otherwise the list is null rather than empty, and when
                // present it repeats entries and includes long rule texts.
                record.FiredContentRules = random.Next(3) == 1
                    ? new List<LogContentRule>()
                    {
                        new LogContentRule() {FilterId = 1, Rule = "Rule1"},
                        new LogContentRule() {FilterId = 1, Rule = "Rule1"},
                        new LogContentRule() {FilterId = 1, Rule = "Rule1fffffffffffffffffffffffffffffffffffffffffffffffffffasfasfsaf"},
                        new LogContentRule() {FilterId = 1, Rule = "Rule1fsasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasasa"},
                        new LogContentRule() {FilterId = 2, Rule = "Rule2"},
                        new LogContentRule() {FilterId = 2, Rule = "Rule2"},
                        new LogContentRule() {FilterId = 3, Rule = "Rule3"},
                    }
                    : null;

                record.Rule = "rule";

                MessengerHub.PublishAsync(new NewLogRecordUIMessage(record));
            }
            catch (Exception)
            {
            }
        }

        private T GetRandomEnumValue<T>()
        {
            var values = Enum.GetValues(typeof (T));
            // Next(Length) picks an index from 0 to Length minus 1, so every defined value can be
            // chosen.
            var value = values.GetValue(random.Next(values.Length));
            return (T)value;
        }
    }
}
