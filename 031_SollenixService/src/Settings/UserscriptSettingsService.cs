/*
 * Keeps an in-memory copy of the userscript settings that is loaded from the preferences store on
 * first read. Assigning a new value saves it to the store, replaces the cached copy and publishes
 * a change message over the communication service. One lock covers both the lazy load and the
 * save-and-publish sequence, so a read never overlaps an update.
 */
using Sollenix.Global.Model.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc.Events;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;

// ReSharper disable once CheckNamespace

namespace Sollenix.Service.Settings;

public class UserscriptSettingsService : IUserscriptSettingsService
{
    /// <summary>
    /// The lock is static, so every instance of this class shares it, not just one.
    /// </summary>
    private static readonly object Lock = new object();

    private UserscriptSettings _userscriptSettings;

    private readonly ICommunicationService _communicationService;
    private readonly IPreferencesService _preferencesService;

    public UserscriptSettingsService(
        ICommunicationService communicationService,
        IPreferencesService preferencesService)
    {
        Logger.InfoStartCreating(this);

        _communicationService = communicationService;
        _preferencesService = preferencesService;

        Logger.InfoCompleteCreating(this);
    }

    public UserscriptSettings UserscriptSettings
    {
        get
        {
            lock (Lock)
            {
                // The store is read only while the cache is null, so a null result from the store
                // is fetched again on the next read.
                return _userscriptSettings ??= _preferencesService.GetUserscriptSettings();
            }
        }

        set
        {
            lock (Lock)
            {
                Logger.Info("Setting userscript settings: [{0}].", value);

                _preferencesService.SaveUserscriptSettings(value);
                _userscriptSettings = value;

                _communicationService.Publish(new ServiceUserscriptsSettingsChangedMessage());

                Logger.Info("Completed setting userscript settings");
            }
        }
    }
}
