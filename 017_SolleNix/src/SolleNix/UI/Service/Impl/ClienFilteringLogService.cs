/*
 * Relays filtering-log records from the service side to the UI: each
 * ServiceNewFilteringLogRecordMessage arriving on the shared hub is converted with ToLogRecordUI
 * and republished on that same hub as a NewLogRecordUIMessage.
 */
using System;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.FilteringLog;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    public class ClienFilteringLogService
    {
        private readonly ITinyMessengerHub m_MessageHub;

        public ClienFilteringLogService(ITinyMessengerHub messageHub)
        {
            m_MessageHub = messageHub;

            m_MessageHub.Subscribe<ServiceNewFilteringLogRecordMessage>(MessageHandler);
        }

        private void MessageHandler(ServiceNewFilteringLogRecordMessage serviceNewFilteringLogRecordMessage)
        {
            // Any failure, including one in the conversion, is only logged, so it never propagates
            // back to whoever published the incoming message.
            try
            {
                if (serviceNewFilteringLogRecordMessage == null)
                {
                    Logger.Warn("Suspicious empty log message");
                    return;
                }

                var record = serviceNewFilteringLogRecordMessage.NewRecord;
                LogRecordUI logRecord = record.ToLogRecordUI();

                // The async publish lets this handler return without waiting for the UI
                // subscribers to process the record.
                m_MessageHub.PublishAsync(new NewLogRecordUIMessage(logRecord));
            }
            catch (Exception e)
            {
                Logger.Error("Error while handling log record: {0}", e);
            }
        }
    }
}
