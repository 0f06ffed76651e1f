/*
 * Caches the Windows advanced settings loaded from preferences and fills in defaults on every
 * read. Saves are guarded by an equality check and by range validators. A save that fails
 * validation publishes an error message and changes nothing. A save that passes replaces the
 * cache, persists the settings and publishes a change message. It then checks whether the new
 * values may break application compatibility and publishes a warning if so. One instance lock
 * covers reads, saves and the compatibility check, which takes the lock again during a save; C#
 * monitor locks allow this because they are reentrant.
 */
using System;
using System.Collections.Generic;
using Sollenix.CoreApi.Driver;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;

// ReSharper disable once CheckNamespace
namespace Sollenix.Service.Settings;

public class WindowsAdvancedSettingsService : IWindowsAdvancedSettingsService
{
    private readonly IPreferencesService _preferencesService;
    private readonly ICommunicationService _communicationService;
    private readonly IWindowsAdvancedSettingsDefaultsService _windowsAdvancedSettingsDefaultsService;
    private readonly IDriverManagementService _driverManagementService;
    private readonly object _lock = new();
    /// <summary>
    /// Each validator returns true for acceptable input, and Validate combines the results with
    /// AND.
    /// </summary>
    private readonly Func<WindowsAdvancedSettings, bool>[] _validators;
    private WindowsAdvancedSettings _windowsAdvancedSettings;

    /// <summary>
    /// The range is inclusive and applies to both ClientHelloSplitFragmentSize and
    /// HttpSplitFragmentSize. For example, 1 and 1500 pass, while 0 and 1501 fail.
    /// </summary>
    private const uint MinimumClientHelloSplitFragmentSize = 1;
    private const uint MaximumClientHelloSplitFragmentSize = 1500;

    public WindowsAdvancedSettingsService(
        IPreferencesService preferencesService,
        ICommunicationService communicationService,
        IWindowsAdvancedSettingsDefaultsService defaultsService,
        IDriverManagementService driverManagementService)
    {
        _preferencesService = preferencesService;
        _communicationService = communicationService;
        _windowsAdvancedSettingsDefaultsService = defaultsService;
        _driverManagementService = driverManagementService;

        // Null-conditional access turns a null settings object or a missing setting into null,
        // which the range check accepts.
        _validators = new Func<WindowsAdvancedSettings, bool>[]
        {
            x => ValidateClientHelloSplitFragmentSize(x?.ClientHelloSplitFragmentSize?.Value),
            x => ValidateClientHelloSplitFragmentSize(x?.HttpSplitFragmentSize?.Value)
        };
    }

    private static bool ValidateClientHelloSplitFragmentSize(uint? value)
    {
        if (value == null)
        {
            Logger.Verbose("Either ClientHelloSplitFragmentSize or HttpSplitFragmentSize are null.");

            // If null, we'll set default fragment sizes.
            return true;
        }

        return value is >= MinimumClientHelloSplitFragmentSize and <= MaximumClientHelloSplitFragmentSize;
    }

    public WindowsAdvancedSettings GetWindowsAdvancedSettings()
    {
        lock (_lock)
        {
            if (_windowsAdvancedSettings == null)
                _windowsAdvancedSettings = _preferencesService.GetWindowsAdvancedSettings();

            // Defaults are applied on every read, not only on first load, so properties that later
            // become null on the cached object are filled again.
            _windowsAdvancedSettingsDefaultsService.SetupInitialDefaults(_windowsAdvancedSettings);

            return _windowsAdvancedSettings;
        }
    }

    public void SaveWindowsAdvancedSettings(WindowsAdvancedSettings windowsAdvancedSettings)
    {
        lock (_lock)
        {
            // When the new object equals the cached one, the method returns without saving or
            // publishing any message.
            if (_windowsAdvancedSettings is not null &&
                windowsAdvancedSettings.Equals(_windowsAdvancedSettings))
            {
                Logger.Verbose("WindowsAdvancedSettings are same as previous, skip saving.", windowsAdvancedSettings);
                return;
            }

            var validationResult = Validate(windowsAdvancedSettings);

            if(!validationResult)
            {
                _communicationService.Publish(new ServiceAdvancedSettingsErrorMessage { SenderId = null });
                Logger.Warn("Passed settings are not valid, sending error message and exiting...");
                return;
            }

            // The cache must be replaced before the compatibility check below, because that check
            // reads _windowsAdvancedSettings, not the argument.
            _windowsAdvancedSettings = windowsAdvancedSettings;

            _preferencesService.SaveWindowsAdvancedSettings(windowsAdvancedSettings);

            _communicationService.Publish(new ServiceAdvancedSettingsChangedMessage());

            // The check returns false when the settings may break compatibility, so the warning is
            // sent on a negated result.
            if(!CheckIfSettingsCanBreakAppsCompatibility())
            {
                Logger.Warn("Some of applied settings can break Apps compatibility, sending message to the User Interface...");
                _communicationService.Publish(new ServiceSettingsCanBreakApplicationsCompatibilityMessage());
            }

            Logger.Info("Completed setting WindowsAdvancedSettings: [{0}].", _windowsAdvancedSettings);
        }
    }

    private bool Validate(WindowsAdvancedSettings windowsAdvancedSettings)
    {
        var result = true;

        // Every validator runs even after one has failed, so each one's log output still appears.
        foreach (var validator in _validators)
        {
            var validatorResult = validator.Invoke(windowsAdvancedSettings);
            result &= validatorResult;
        }

        return result;
    }

    public void SetDefaultFallbackDomains(List<string> defaultFallbackDomains)
    {
        _windowsAdvancedSettingsDefaultsService.SetDefaultFallbackDomains(defaultFallbackDomains);
    }

    public void ResetAdvancedSettingsToDefaults()
    {
        // Defaults go through the normal save path, so they are compared, validated, persisted and
        // announced like any other save.
        var defaultConfiguration = SettingsImportService.GetDefaultSettingsConfiguration();
        SaveWindowsAdvancedSettings(defaultConfiguration.WindowsAdvancedSettings);
    }

    /// <summary>
    /// Returns true (no concern) when nothing is cached, when the installed driver lacks the
    /// Anti-QUIC filter flag, or when FilterLocalhost is on. It returns false only when none of
    /// these holds, for example when the driver has the flag and FilterLocalhost is false.
    /// </summary>
    private bool CheckIfSettingsCanBreakAppsCompatibility()
    {
        lock (_lock)
        {
            if (_windowsAdvancedSettings is null)
            {
                Logger.Verbose("WindowsAdvancedSettings are empty (not initialized?).");
                return true;
            }

            // If the driver is not installed or has not applied the Anti-QUIC filter, then skip the compatibility check.
            if ((_driverManagementService.InstalledDriver & SolleNixDriverVersion.AntiQuicFilter) != SolleNixDriverVersion.AntiQuicFilter)
            {
                // The bitwise AND isolates the single flag, so other driver version flags don't
                // affect this test.
                Logger.Verbose("InstalledDriver doesn't have SolleNixDriverVersion.AntiQuicFilter flag value.");
                return true;
            }

            // We don't break Localhost bypassing
            if (_windowsAdvancedSettings.FilterLocalhost.Value)
            {
                Logger.Verbose("Localhost bypassing is enabled.");
                return true;
            }

            Logger.Info("All checks are passed successfully, some of settings can break applications compatibility.");

            // If bypass Localhost is disabled, alert user
            return false;
        }
    }
}
