/*
 * Keeps one cached copy each of the protection settings, the custom tracking preset and the
 * general tracking settings, all under one shared lock. Each is loaded lazily from preferences and
 * saved on every non-null assignment. Changing the general level, or the custom preset while the
 * level is Custom, maps a preset onto the protection settings, saves them, broadcasts a change
 * over IPC and the hub, and passes old and new settings to the Windows tracking blocking service.
 * Every save of protection settings also replaces the stored Windows user list, keeping users'
 * cleared protection flags.
 */
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Settings;

/// <summary>
/// See <see cref="IProtectionSettingsService"/>
/// </summary>
public class ProtectionSettingsService : IProtectionSettingsService
{
    private readonly IWindowsTrackingBlockingService _windowsTrackingBlockingService;
    /// <summary>
    /// Guards all three cached objects. C# lock is re-entrant on one thread, and the nested calls
    /// rely on that: general setter, then apply preset, then the ProtectionSettings setter, then
    /// UpdateProtectionSettings.
    /// </summary>
    private readonly object _protectionSettingsLock = new();
    private readonly Database.IPreferencesService _preferencesService;
    private readonly SolleNix.Utils.Client.ICommunicationService _communicationService;
    /// <summary>
    /// Cached protection settings. It is null before the first read and after Reset, and is
    /// reloaded from preferences on the next access.
    /// </summary>
    private Global.Model.Settings.ProtectionSettings _protectionSettings;
    /// <summary>
    /// Cached custom tracking preset. Null means the next read reloads it from preferences or
    /// stores the Medium preset.
    /// </summary>
    private Global.Model.Protobuf.TrackingProtectionSettingsPreset _trackingSettings;
    /// <summary>
    /// Subscription to ManagedUsersChangedMessage, disposed and cleared in Dispose.
    /// </summary>
    private TinyMessenger.TinyMessageSubscriptionToken _managedUsersChangedMessageToken;
    private readonly TinyMessenger.ITinyMessengerHub _hub;
    /// <summary>
    /// Cached general tracking settings (level and enabled flag). Null means the next read reloads
    /// them or replaces them with the default.
    /// </summary>
    private Global.Model.Protobuf.GeneralTrackingProtectionSettings _generalTrackingProtectionSettings;
    private readonly Commons.Mapping.IMapper<Global.Model.Settings.ProtectionSettings, Global.Model.Protobuf.TrackingProtectionSettingsPreset> _trackingPresetToProtectionSettingsMapper;
    private readonly IManagedUsersService _managedUsersService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProtectionSettingsService"/>. class
    /// </summary>
    public ProtectionSettingsService(Database.IPreferencesService preferencesService,
        SolleNix.Utils.Client.ICommunicationService communicationService,
        Commons.Mapping.IMapper<Global.Model.Settings.ProtectionSettings, Global.Model.Protobuf.TrackingProtectionSettingsPreset> trackingPresetToProtectionSettingsMapper,
        IWindowsTrackingBlockingService windowsTrackingBlockingService,
        TinyMessenger.ITinyMessengerHub hub,
        IManagedUsersService managedUsersService)
    {
        Logger.InfoStartCreating<ProtectionSettingsService>(this);
        _preferencesService = preferencesService;
        _communicationService = communicationService;
        _trackingPresetToProtectionSettingsMapper = trackingPresetToProtectionSettingsMapper;
        _windowsTrackingBlockingService = windowsTrackingBlockingService;
        _hub = hub;
        _managedUsersService = managedUsersService;
        // The subscription is made before any settings are loaded, so a users-changed message can
        // arrive early. The handler loads protection settings itself when they are not cached.
        _managedUsersChangedMessageToken = _hub.Subscribe<ManagedUsersChangedMessage>(OnManagedUsersChanged);
        // Assigns the static preset defaults before InitializeTrackingProtection creates or loads
        // any preset.
        SetCoreConfigurationDefaults();
        // Loads the saved custom preset, or stores the Medium preset as custom when none exists.
        // That assignment can also lazily load the general tracking settings.
        InitializeTrackingProtection();
        Logger.InfoCompleteCreating<ProtectionSettingsService>(this);
    }

    /// <summary>
    /// See <see cref="IProtectionSettingsService.ProtectionSettings"/>
    /// </summary>
    public Global.Model.Settings.ProtectionSettings ProtectionSettings
    {
        get
        {
            lock (_protectionSettingsLock)
            {
                if (_protectionSettings == null)
                {
                    // The first read loads the settings and at once merges the current Windows
                    // users. The returned object therefore already has a fresh ManagedUsers list
                    // and has been saved back.
                    _protectionSettings = _preferencesService.GetProtectionSettings();
                    UpdateProtectionSettings();
                }

                return _protectionSettings;
            }
        }
        set
        {
            lock (_protectionSettingsLock)
            {
                Logger.Info("Setting: {0}", value);

                _protectionSettings = value;
                // The stealth flag always follows the general tracking Enabled value, whatever the
                // caller set. Reading GeneralTrackingProtectionSettings here may lazily load it or
                // assign its default.
                _protectionSettings.IsStealthModeEnabled = GeneralTrackingProtectionSettings!.Enabled;
                // Merges Windows users and saves before any change message goes out.
                UpdateProtectionSettings();

                // Notifies IPC clients and in-process subscribers alike.
                _communicationService.Publish(new Ipc.Events.ServiceProtectionSettingsChangedMessage());
                _hub.Publish(new Ipc.Events.ServiceProtectionSettingsChangedMessage());

                Logger.Info("Set completed.");
            }
        }
    }

    /// <summary>
    /// Returns false when there are no settings (nothing is saved) or no Windows user list
    /// (settings are saved with their old user list). Returns true after replacing ManagedUsers
    /// with the current Windows users and saving. A missing ParentalControlSettings object is
    /// created first so the merge never reads through null.
    /// </summary>
    private bool UpdateProtectionSettings()
    {
        lock (_protectionSettingsLock)
        {
            if (_protectionSettings == null)
            {
                Logger.Warn("Got null protection settings");
                return false;
            }

            if (_protectionSettings.ParentalControlSettings == null)
            {
                Logger.Warn("Parental control settings in protection settings are null. Configuring new settings object.");
                _protectionSettings.ParentalControlSettings = new Global.Model.Settings.ParentalControlSettings();
            }

            var windowsUsers = _managedUsersService.WindowsUsers;
            if (windowsUsers == null)
            {
                Logger.Warn("Received null windows users");
                _preferencesService.SaveProtectionSettings(_protectionSettings);
                return false;
            }

            //we need to save isProtected flag
            var savedWindowsUsers = _protectionSettings.ParentalControlSettings.ManagedUsers;
            if (savedWindowsUsers != null)
            {
                // Carries cleared protection flags from the stored list onto the new one before
                // the stored list is replaced.
                SaveIsProtectedFlag(windowsUsers, savedWindowsUsers);
            }

            // The stored list becomes exactly the current Windows users, so users no longer
            // reported are dropped.
            _protectionSettings.ParentalControlSettings.ManagedUsers = windowsUsers;

            _preferencesService.SaveProtectionSettings(_protectionSettings);

            return true;
        }
    }

    /// <summary>
    /// Saves previous ManagedUser's properties 'isProtected'
    /// After settings save to new users list
    /// </summary>
    private static void SaveIsProtectedFlag(List<Global.Model.Settings.WindowsUser> windowsUsers, List<Global.Model.Settings.WindowsUser> savedWindowsUsers)
    {
        // This only ever clears IsProtected. A current user gets false when its name matches, by
        // exact case-sensitive string equality, any saved user whose IsProtected is false. Every
        // other user keeps the value it came with. Example: saved Alice(false), Bob(true) and
        // current Alice(true), Bob(true), Carol(true) give Alice false, Bob true, Carol true.
        foreach (var user in windowsUsers)
        {
            var isUserExist = savedWindowsUsers.Any(savedUser => savedUser.Name == user.Name && !savedUser.IsProtected);
            if (isUserExist)
            {
                user.IsProtected = false;
            }
        }
    }

    /// <summary>
    /// Loads settings if they are not cached, then merges and saves the new user list. The change
    /// is broadcast only when that succeeds. Filtering is asked to reload only while parental
    /// control is enabled.
    /// </summary>
    private void OnManagedUsersChanged(ManagedUsersChangedMessage obj)
    {
        lock (_protectionSettingsLock)
        {
            if (_protectionSettings == null)
            {
                _protectionSettings = _preferencesService.GetProtectionSettings();
            }

            if (_protectionSettings == null)
            {
                Logger.Warn("Got null protection settings");
                return;
            }

            if (!UpdateProtectionSettings())
            {
                Logger.Warn("Couldn't update protection settings");
                return;
            }

            _communicationService.Publish(new Ipc.Events.ServiceProtectionSettingsChangedMessage());
            _hub.Publish(new Ipc.Events.ServiceProtectionSettingsChangedMessage());

            if (_protectionSettings.IsParentalControlEnabled)
            {
                // Published asynchronously, unlike the change messages above.
                _hub.PublishAsync(new Filtering.ForcedFilteringReloadNeededMessage());
            }
        }
    }

    /// <summary>
    /// See <see cref="IProtectionSettingsService.ResetTrackingProtectionToDefault"/>
    /// </summary>
    public void ResetTrackingProtectionToDefault()
    {
        //create custom preset with the predefined defaults
        ResetTrackingProtectionSettingsCustomPresetToDefault();

        //set general protection level to default
        SetSettingsToDefault();
    }

    /// <summary>
    /// See <see cref="IProtectionSettingsService.TrackingProtectionSettingsPreset"/>
    /// </summary>
    public Global.Model.Protobuf.TrackingProtectionSettingsPreset TrackingProtectionSettingsPreset
    {
        get
        {
            lock (_protectionSettingsLock)
            {
                // Lazy load. InitializeTrackingProtection either reads the saved custom preset or,
                // when none exists, saves the Medium preset through the setter.
                if (_trackingSettings == null)
                {
                    InitializeTrackingProtection();
                }

                return _trackingSettings;
            }
        }
        set
        {
            lock (_protectionSettingsLock)
            {
                _trackingSettings = value;

                // Assigning null only clears the cache: nothing is saved or published, and the
                // next read reloads the preset. Reset relies on this.
                if (value == null)
                {
                    return;
                }

                //save settings as custom
                _preferencesService.SaveTrackingProtectionSettingsCustomPreset(_trackingSettings);

                // The preset is always saved and announced. It is mapped onto the protection
                // settings only when the level check below passes; otherwise it is kept stored for
                // later use.
                _communicationService.Publish(new Ipc.Events.ServiceTrackingProtectionPresetChangedMessage());
                _hub.Publish(new Ipc.Events.ServiceTrackingProtectionPresetChangedMessage());

                //only refill stealth settings with custom preset settings in case of custom preset
                if (GeneralTrackingProtectionSettings?.Level != Global.Model.Protobuf.TrackingSettingsLevel.Custom)
                {
                    return;
                }

                // Runs only while the general level is Custom. Reading the level above may have
                // lazily loaded the general settings.
                ApplyTrackingProtectionSettingsPreset(value);
            }
        }
    }

    /// <summary>
    /// See <see cref="IProtectionSettingsService.GeneralTrackingProtectionSettings"/>
    /// </summary>
    public Global.Model.Protobuf.GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings
    {
        get
        {
            lock (_protectionSettingsLock)
            {
                // Lazy load. When preferences hold nothing, the default is assigned through the
                // setter, which also applies its preset and saves it.
                if (_generalTrackingProtectionSettings == null)
                {
                    GetGeneralTrackingProtectionSettings();
                }

                return _generalTrackingProtectionSettings;
            }
        }
        set
        {
            lock (_protectionSettingsLock)
            {
                Logger.InfoBeforeCall(null);
                // Stored before the preset is applied, because the ProtectionSettings setter reads
                // Enabled back through this property to set the stealth flag.
                _generalTrackingProtectionSettings = value;

                // Null only clears the cache, with no save or apply; the next read reloads the
                // value.
                if (value == null)
                {
                    return;
                }

                // A Custom level yields the cached custom preset; any other level yields the
                // predefined preset for that level. For example, Medium gives
                // GetTrackingProtectionSettingsByLevel(Medium).
                var trackingSettingsPreset = GetTrackingSettingsPreset(value.Level);
                //Fill stealth settings with the new values
                ApplyTrackingProtectionSettingsPreset(trackingSettingsPreset);

                //Save settings
                _preferencesService.SaveGeneralTrackingProtectionSettings(value);
                Logger.InfoAfterCall(null);
            }
        }
    }

    /// <summary>
    /// Populates protection settings with the default settings from <param name="trackingPreset"></param>
    /// </summary>
    /// <param name="trackingPreset">Preset to take settings from</param>
    private void ApplyTrackingProtectionSettingsPreset(Global.Model.Protobuf.TrackingProtectionSettingsPreset trackingPreset)
    {
        Logger.Verbose("Applying TrackingSettingsPreset: {0}", trackingPreset);
        // Reading the property lazily loads the settings if needed.
        var updatedSettings = ProtectionSettings;
        // The deep copy is taken before the mapper changes updatedSettings in place. Without it,
        // the blocking service would get the same object as both old and new settings.
        var oldSettings = SolleNix.Utils.Collections.DeepCopyExtension.Copy(updatedSettings);
        // Writes the preset's values into the existing settings object.
        _trackingPresetToProtectionSettingsMapper.Map(trackingPreset, updatedSettings);
        // Reassigning through the setter resyncs the stealth flag, merges users, saves and
        // broadcasts.
        ProtectionSettings = updatedSettings;

        // Receives the mapped settings together with the copy taken before mapping.
        _windowsTrackingBlockingService.ApplyWindowsTrackingSettings(updatedSettings, oldSettings);

        Logger.Verbose("Applied protection settings: {0}", ProtectionSettings);
    }

    /// <summary>
    /// Returns predefined settings for <param name="trackingSettingsLevel"></param> level
    /// If level is Custom returns custom settings from database
    /// </summary>
    private Global.Model.Protobuf.TrackingProtectionSettingsPreset GetTrackingSettingsPreset(Global.Model.Protobuf.TrackingSettingsLevel trackingSettingsLevel)
    {
        // Custom reads the cached, or lazily initialized, custom preset. Every other level comes
        // from the static predefined presets.
        return trackingSettingsLevel == Global.Model.Protobuf.TrackingSettingsLevel.Custom
            //if custom get customized settings
            ? TrackingProtectionSettingsPreset
            //else get predefined settings for the level
            : Global.Model.Protobuf.TrackingProtectionSettingsPreset.GetTrackingProtectionSettingsByLevel(trackingSettingsLevel);
    }

    private void GetGeneralTrackingProtectionSettings()
    {
        try
        {
            _generalTrackingProtectionSettings = _preferencesService.GetGeneralTrackingProtectionSettings();
            if (_generalTrackingProtectionSettings != null)
            {
                return;
            }

            // With nothing saved, the default is assigned through the setter, which applies and
            // persists it, so the field is set on return.
            SetSettingsToDefault();
        }
        finally
        {
            // Logged in finally, so the resulting value is recorded even when loading or
            // defaulting throws.
            Logger.Info("Tracking protection settings initialized: {0}", _generalTrackingProtectionSettings);
        }
    }

    private void SetSettingsToDefault()
    {
        // Uses the property setter, not the field, so the default level's preset is applied and
        // saved.
        GeneralTrackingProtectionSettings = Global.Model.Protobuf.GeneralTrackingProtectionSettings.Default;
    }

    /// <summary>
    /// Initializes tracking protection settings
    /// </summary>
    private void InitializeTrackingProtection()
    {
        _trackingSettings = _preferencesService.GetTrackingProtectionSettingsCustomPreset();
        if (_trackingSettings != null)
        {
            Logger.Verbose("Tracking protection settings initialized: {0}", _trackingSettings);
            return;
        }

        // Nothing saved yet, so the Medium preset is stored as the custom one.
        ResetTrackingProtectionSettingsCustomPresetToDefault();
    }

    /// <summary>
    /// See <see cref="IProtectionSettingsService.ResetTrackingProtectionSettingsCustomPresetToLevel"/>
    /// </summary>
    public void ResetTrackingProtectionSettingsCustomPresetToLevel(Global.Model.Protobuf.TrackingSettingsLevel trackingSettingsLevel)
    {
        // Passing Custom re-saves and re-announces the current custom preset unchanged.
        TrackingProtectionSettingsPreset = GetTrackingSettingsPreset(trackingSettingsLevel);
    }

    /// <summary>
    /// Resets the custom tracking protection preset to the predefined default level
    /// </summary>
    private void ResetTrackingProtectionSettingsCustomPresetToDefault()
    {
        Logger.Info("Reset TrackingProtectionSettingsPreset to default");
        // Goes through the setter, so the preset is saved and published, and applied when the
        // general level is Custom.
        TrackingProtectionSettingsPreset = Global.Model.Protobuf.TrackingProtectionSettingsPreset.GetTrackingProtectionSettingsByLevel(Global.Model.Protobuf.TrackingSettingsLevel.Medium);
    }

    /// <inheritdoc /> 
    public void Reset()
    {
        // The two null assignments only clear caches through the setters' early returns.
        // Preferences are not changed, and each value is reloaded on its next read.
        TrackingProtectionSettingsPreset = null;
        GeneralTrackingProtectionSettings = null;
        _protectionSettings = null;
    }

    /// <summary>
    /// Dispose Protection settings service
    /// </summary>
    public void Dispose()
    {
        // The null-conditional call makes a repeated Dispose harmless.
        _managedUsersChangedMessageToken?.Dispose();
        _managedUsersChangedMessageToken = null;
    }

    private static void SetCoreConfigurationDefaults()
    {
        // Copies core filtering defaults into static preset properties, so they hold for the whole
        // process, not per instance. The split strategy is converted to its gRPC form.
        var defaultFilteringSettings = Network.Core.CoreUtils.GetDefaultFilteringSettings();
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultHiddenIp = defaultFilteringSettings.DefaultHiddenIp;
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultFirstPartyCookiesTtlMin = defaultFilteringSettings.DefaultFirstPartyCookiesTtlMin;
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultThirdPartyCookiesTtlMin = defaultFilteringSettings.DefaultThirdPartyCookiesTtlMin;
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultClientHelloSplitFragmentSize = defaultFilteringSettings.ClientHelloSplitFragmentSize;
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultHttpSplitFragmentSize = defaultFilteringSettings.HttpSplitFragmentSize;
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultHttpSpaceJugglingEnabled = defaultFilteringSettings.HttpSpaceJugglingEnabled;
        Global.Model.Protobuf.TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy = GrpcMappers.ObfuscationSettingsMapper.ToGrpc(defaultFilteringSettings.ClientHelloSplitStrategy);
    }
}
