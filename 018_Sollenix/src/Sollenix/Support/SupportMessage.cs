/*
 * Builds a support report. The constructor captures the application ID, UI language, runtime, OS
 * and product versions, and, when asked, the running processes and recent logs through
 * SupportHelper. GetApplicationState serializes only the non-ignored version and identity fields
 * to indented JSON. GetDebugInfo renders the logs and processes as banner-separated text. Email,
 * Subject and Message are left for the caller to fill and are kept out of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sollenix.Commons.Application;
using Sollenix.Global;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.Application;
using Sollenix.Helpers;
using Newtonsoft.Json;

namespace Sollenix.Support
{
    public class SupportMessage
    {
        public SupportMessage(bool includeDiagnosticDetails)
            : this(includeDiagnosticDetails, null)
        {
        }

        /// <summary>
        /// Null locations make SupportHelper read its default log directories. Without diagnostic
        /// details, Tasks and Logs stay null and GetDebugInfo returns an empty string.
        /// </summary>
        public SupportMessage(bool includeDiagnosticDetails, List<string> locations)
        {
            this.ApplicationId = InstallationInfo.Instance.ApplicationId;

            this.Language = Localization.ApplicationLanguage.TwoLetterISOLanguageName;

            this.DotNetVersion = SystemUtils.DotNetVersion;
            this.OsVersion = Environment.OSVersion.VersionString;
            this.AppVersion = ApplicationUtils.ProductVersion;

            if (includeDiagnosticDetails)
            {
                this.Tasks = SupportHelper.GetActiveTasks();
                this.Logs = SupportHelper.GetLogs(locations);
            }
        }

        public string OsVersion { get; set; }

        public string DotNetVersion { get; set; }

        public string ApplicationId { get; set; }

        public string Language { get; set; }

        public string AppVersion { get; set; }

        [JsonIgnore]
        public string Email { get; set; }

        [JsonIgnore]
        public string Subject { get; set; }

        [JsonIgnore]
        public string Message { get; set; }

        [JsonIgnore]
        public List<KeyValuePair<string, string>> Logs { get; set; }

        [JsonIgnore]
        public List<SupportTasks> Tasks { get; set; }

        public string GetDebugInfo()
        {
            // Logs come first, then tasks, and either part is empty when its list is null.
            string resLogs = JoinLogs();
            string resTasks = JoinTasks();

            return resLogs + resTasks;
        }

        private string JoinLogs()
        {
            if (Logs == null)
            {
                return string.Empty;
            }

            StringBuilder resultBuilder = new StringBuilder();
            resultBuilder.AppendLine("=================LOGS=================");

            foreach (var log in this.Logs)
            {
                string name = log.Key;
                string content = log.Value;

                // Each log gets a banner with its file name. The trailing empty line keeps the
                // next banner off the end of the log text.
                resultBuilder.AppendLine(string.Format("================={0}=================", name));
                resultBuilder.Append(content);
                resultBuilder.AppendLine("");
            }

            return resultBuilder.ToString();
        }

        private string JoinTasks()
        {
            if (Tasks == null)
            {
                return string.Empty;
            }

            StringBuilder resultBuilder = new StringBuilder();
            resultBuilder.AppendLine("=================TASKS=================");

            foreach (var task in this.Tasks)
            {
                // Writes a separator line, then the name and the path, each on its own line.
                resultBuilder.AppendLine("------------------------------------------------");
                resultBuilder.AppendLine(task.Name);
                resultBuilder.AppendLine(task.Path);
            }

            resultBuilder.AppendLine("");

            return resultBuilder.ToString();
        }

        public string GetApplicationState()
        {
            // JsonIgnore drops Email, Subject, Message, Logs and Tasks, so only the five version
            // and identity strings appear.
            string serializeObject = JsonConvert.SerializeObject(this, Formatting.Indented);

            return serializeObject;
        }
    }
}
