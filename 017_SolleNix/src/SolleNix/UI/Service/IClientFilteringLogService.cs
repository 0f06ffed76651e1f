using System;
using System.Collections.Generic;
using System.ComponentModel;
using SolleNix.Utils.Collections;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Model;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.UI.SciterMapping.Consumers;
using SolleNix.Utils.Network;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Filtering log support: records, export and import, and rule generation from requests.
    /// </summary>
    public interface IClientFilteringLogService : INotifyPropertyChanged
    {

        /// <summary>
        /// Adds a rule to user rules filter
        /// </summary>
        void AddUserFilterRule(string ruleText, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>
        /// Sets the initial state of filtering log
        /// </summary>
        void SetFilteringLogStatus(bool status);

        /// <summary>
        /// Whether QUIC records are shown in the log.
        /// </summary>
        bool ShowQuic { get; }

        /// <summary>
        /// Exports log records to file in JSON format
        /// </summary>
        void ExportRecords(string exportPath, List<LogRecordUI> recordsUI);

        /// <summary>
        /// Imports log records from file in JSON format
        /// </summary>
        List<LogRecordUI> ImportRecords(string importPath);

        /// <summary>
        /// Adds apply rule to records
        /// </summary>
        void UpdatePostApplyRules(LogRecordUI[] records, string postApplyRule);

        /// <summary>
        /// Gets the generated rules
        /// There is a 5 minute cache for generated rules foreach applicationId and connectionId.
        /// Cache expiration time extends after each request made.
        /// </summary>
        GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId,
            ContentType contentType);

        /// <summary>
        /// Resets the record settings
        /// </summary>
        void ResetRuleGenerationState();

        /// <summary>
        /// Gets the generated rule string
        /// </summary>
        /// <param name="ruleTemplateString">Rule template string</param>
        /// <param name="ruleGenerationOptions">Rule generation options</param>
        string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions);

        /// <summary>
        /// Clears cached log record data.
        /// </summary>
        void ClearLogRecordsDataCache();

        /// <summary>
        /// Returns the raw certificate bytes kept for the connection.
        /// </summary>
        byte[] GetOriginalCertificateData(ulong connectionId);
    }
}
