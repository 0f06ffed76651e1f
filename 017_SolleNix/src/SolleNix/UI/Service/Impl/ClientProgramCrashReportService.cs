using Sollenix.Commons.Application;
using Sollenix.Ipc.Client;

namespace SolleNix.UI.Service.Impl;

using System;
using System.Collections.Generic;

using SolleNix.CrashReporter;
using SolleNix.UI.Resources;
using SolleNix.Utils.Base.Logging;

using Sollenix.Ipc.Contract;

/// <summary>
/// Reporter to send debug information about crash.
/// </summary>
public class ClientProgramCrashReportService : ProgramCrashReportService
{
    #region Constructors

    /// <summary>
    /// Auto created constructor
    /// </summary>
    /// <param name="crashConfigurationService">Config service.</param>
    /// <param name="apiClient">Api client.</param>
    public ClientProgramCrashReportService(IProgramConfigurationService crashConfigurationService, IUiApplicationApiClient apiClient) : base(crashConfigurationService, CrashType.Ui)
    {
        // Kept for the life of the reporter; both dump creation and report removal go through it.
        m_ApiClient = apiClient;
    }

    #endregion
    #region Protected methods

    #region Overrides of ProgramCrashReportService

    /// <summary>
    /// There's something done after dump sent.
    /// </summary>
    protected override void OnAfterSending()
    {
        // A failure in base sending or in removing reports is logged and swallowed, so crash
        // reporting itself never throws from here.
        try
        {
            base.OnAfterSending();
            // Runs only after the base step returns without throwing; if the base throws, the
            // service-side reports are left in place.
            m_ApiClient.RemoveCrashReports();
        }
        catch (Exception ex)
        {
            Logger.Error($"{nameof(ClientProgramCrashReportService)}.{nameof(OnAfterSending)}. Exception was", ex);
        }
    }

    /// <summary>
    /// Do something while tags is being created.
    /// </summary>
    /// <param name="tags">Tags.</param>
    protected override void OnTagsAdding(Dictionary<string, string> tags)
    {
        base.OnTagsAdding(tags);
        // Base tags are added first, so application tags with the same key may overwrite them,
        // depending on how the helper writes into the dictionary.
        ApplicationUtils.AddTagsToCrashReport(tags);
    }

    /// <summary>
    /// Create dump for current process.
    /// </summary>
    /// <param name="processName">Process name.</param>
    /// <param name="minidumpPath">Path to file.</param>
    /// <param name="exceptionPtr">Pointer to exception.</param>
    /// <returns>True if everything is ok.</returns>
    public override bool CreateCrashDump(string processName, string minidumpPath, IntPtr exceptionPtr)
    {
        // The dump is requested from the service over the API client; processName and exceptionPtr
        // are not passed on, so the result depends only on the path.
        return m_ApiClient.CreateAgentDump(minidumpPath);
    }

    /// <summary>
    ///  is UI exceptions check.
    /// </summary>
    /// <param name="exception"> The exception.</param>
    /// <returns> True if exception is  UI exception.</returns>
    protected override bool IsNativeUiException(Exception exception)
        => exception.Source?.Contains(ConstantStrings.UICrashSource) ?? false;
    #endregion

    #endregion
    #region Private fields

    private readonly IUiApplicationApiClient m_ApiClient;

    #endregion
    #region Private fields

    private const string UI_ENTRY = "Sciter";

    #endregion
}
