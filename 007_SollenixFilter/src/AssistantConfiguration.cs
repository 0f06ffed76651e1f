/*
 * Holds the assistant's settings and renders them as a JSON object string.
 */
using System;

namespace Sollenix.Filter
{
    public class AssistantConfiguration
    {
        public string Locale { get; set; }
        public string AppId { get; set; }
        public bool UpOriented { get; set; }
        public bool LeftOriented { get; set; }
        public bool LargeSizeIcon { get; set; }
        public bool SendAnonymousStatistic { get; set; }
        public bool IsAssistantFirstStart { get; set; }
        public string AssistantVersion { get; set; }

        public override string ToString()
        {
            // Booleans are lowercased, and all of them except assistantFirstStart are quoted, e.g.
            // "largeIcon":"true" but "assistantFirstStart":false. Locale and version are inserted
            // as they are, and a null value becomes "". AppId is left out.
            return string.Format(@"{{""buttonPositionTop"":""{0}"",""buttonPositionLeft"":""{1}"",""largeIcon"":""{2}"",""assistantFirstStart"":{3},""sendAnonymousStatistic"":""{4}"",""locale"":""{5}"",""version"":""{6}""}}", 
                UpOriented.ToString().ToLower(), 
                LeftOriented.ToString().ToLower(),
                LargeSizeIcon.ToString().ToLower(),
                IsAssistantFirstStart.ToString().ToLower(),
                SendAnonymousStatistic.ToString().ToLower(),
                Locale,
                AssistantVersion);
        }
    }
}
