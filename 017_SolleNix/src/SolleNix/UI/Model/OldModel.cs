/*
 * Wrappers that turn settings values into items a settings screen can list, select and display.
 * The filter-update and update-channel wrappers each build a static list of every option once,
 * when the type is first used. Their equality and hash code depend only on the wrapped value, so a
 * newly built instance matches the list entry with the same value. Their ToString supplies the
 * display text. Every setter with a guard skips assigning a value that is already equal, and none
 * of them raises a change notification itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Sollenix.Commons.Resources;
using Sollenix.Global.Model.Enums;
using SolleNix.Utils.Wpf;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// UI wrapper for filter updates period
    /// </summary>
    public class GeneralSettingsFilterUpdatesUI
    {
        /// <summary>
        /// Set only by the constructor. Assigning PeriodLong later leaves ToString showing the name
        /// of the original period.
        /// </summary>
        private readonly string name;
        private long periodLong;

        /// <summary>
        /// Periods are in seconds: 0, 1 h, 3 h, 6 h, 12 h, 24 h, 48 h, then -1. Each entry formats
        /// its display name as it is built.
        /// </summary>
        public static readonly List<GeneralSettingsFilterUpdatesUI> FiltersUpdatesAvailable = new List<long>
        {
            0,
            3600,
            3600 * 3,
            3600 * 6,
            3600 * 12,
            3600*24,
            3600 * 24 * 2,
            -1
        }.Select(filtersUpdatesAvailableLong => new GeneralSettingsFilterUpdatesUI(filtersUpdatesAvailableLong))
            .ToList();

        public long PeriodLong
        {
            get { return this.periodLong; }
            set { this.periodLong = value; }
        }

        public GeneralSettingsFilterUpdatesUI(long periodLong)
        {
            PeriodLong = periodLong;
            this.name = GetPeriodName(periodLong);
        }

        private static string GetPeriodName(long period)
        {
            // 0 and -1 get dedicated resource strings rather than a formatted duration. For
            // example, 10800 becomes a 3-hour TimeSpan, which is passed to ToLocalizedStr with
            // SECOND as the unit and Duration as the string type.
            return period == 0 ? ResourceStrings.GetPeriodZeroName() : period == -1 ? ResourceStrings.GetPeriodNegativeName() : TimeSpan.FromSeconds(period).ToLocalizedStr(
                    DateTimeUnit.SECOND, CultureStringType.Duration);
        }

        public override bool Equals(object obj)
        {
            // Only PeriodLong is compared, so new GeneralSettingsFilterUpdatesUI(3600) equals the
            // list's 3600 entry. object.Equals boxes both longs and compares their values.
            return obj is GeneralSettingsFilterUpdatesUI && object.Equals(this.PeriodLong,((GeneralSettingsFilterUpdatesUI)obj).PeriodLong);
        }

        public override int GetHashCode()
        {
            // Hashes the same value Equals compares, so equal items hash alike.
            return this.PeriodLong.GetHashCode();
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>
    /// UI wrapper for dns provider
    /// </summary>
    public class DnsProviderUI : AbstractNotifyPropertyChanged
    {
        private string m_Name;
        private string description;
        private bool isSelected;
        private bool useParallel;

        private int id;
        private string logoKey;
        private string homepage;
        private bool isCustom;

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Description
        {
            get { return this.description; }
            set{
                if (object.Equals(this.description, value))
                    return;
                this.description = value; 
            }
        }

        public string LogoKey
        {
            get { return this.logoKey; }
            set { this.logoKey = value; }
        }

        public string Homepage
        {
            get { return this.homepage; }
            set { this.homepage = value; }
        }

        public bool IsCustom
        {
            get { return this.isCustom; }
            set { this.isCustom = value; }
        }

        /// <summary>
        /// True only when LogoKey is one of these three keys. A null LogoKey gives false. A new
        /// list is built on each read.
        /// </summary>
        public bool IsSystemProvider => new List<string>
        {
            "public-sollenix-dns",
            "default-dns-servers",
            "custom-dns"
        }.Contains(this.LogoKey);

        public List<DnsServerUI> Servers { get; set; }

        public string Name
        {
            get{
                // For the default-servers provider, the localized default name replaces whatever
                // was stored. The setter still stores the value, so it reappears if LogoKey
                // changes.
                return object.Equals(LogoKey, "default-dns-servers")
                    ? Sollenix.Localization.Strings.Dns_Provider_DefaultDns
                    : this.m_Name;
            }
            set {
                if (object.Equals(this.m_Name, value)) return;
                this.m_Name = value; 
            }
        }

        public bool UseParallel
        {
            get { return this.useParallel; }
            set{
                if (object.Equals(this.useParallel, value))
                    return;
                this.useParallel = value; 
            }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set{
                if (object.Equals(this.isSelected, value))
                    return;
                this.isSelected = value; 
            }
        }

        private string GetLocalized(string key)
        {
            // When there is no current source, or it returns null or an empty string, the key
            // itself is returned as the text.
            var localized = LocalizationSource.Current?.GetString(key);
            return string.IsNullOrEmpty(localized) ? key : localized;
        }

        /// <summary>
        /// Mirrors Description at read time, so it always reflects the latest value.
        /// </summary>
        public string DescriptionView => this.Description;
    }

    public class StealthUrlParameterUI : AbstractEditableObject
    {
        private string parameter;

        public string Parameter
        {
            get { return this.parameter; }
            set{
                if (object.Equals(this.parameter, value)) return;
                this.parameter = value;
            }
        }

        public override string ToString()
        {
            // Returns null when no parameter has been set.
            return this.Parameter;
        }
    }

    public class UpdateChannelUI
    {
        /// <summary>
        /// One wrapper for each UpdateChannel value, in the order Enum.GetValues returns them.
        /// </summary>
        public static readonly List<UpdateChannelUI> UPDATE_CHANNELS =
            Enum.GetValues(typeof(UpdateChannel))
                .Cast<UpdateChannel>()
                .Select(updateChannel => new UpdateChannelUI(updateChannel)).ToList();

        private UpdateChannel channel;
        private string description;
        private string localDescription;

        public UpdateChannel Channel
        {
            get
            {
                return this.channel;
            }
            set{
                if (object.Equals(this.channel, value))
                    return;
                this.channel = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (object.Equals(this.description, value)) return;
                this.description = value;
            }
        }

        public string LocalDescription
        {
            get
            {
                return this.localDescription;
            }
            set
            {
                if (object.Equals(this.localDescription, value)) 
                    return;
                this.localDescription = value;
            }
        }

        public UpdateChannelUI(UpdateChannel channel)
        {
            this.Channel = channel;
            // LocalDescription comes from the enum member's name. Description is left unset, so it
            // stays null.
            this.LocalDescription = this.LocalizeUpdateChannel(channel);
        }

        private string LocalizeUpdateChannel(UpdateChannel updateChannel)
        {
            return updateChannel.ToString();
        }

        public override bool Equals(object obj)
        {
            // Two wrappers are equal when their Channel values match, regardless of their
            // description texts.
            return obj is UpdateChannelUI && object.Equals(Channel, ((UpdateChannelUI)obj).Channel);
        }

        public override int GetHashCode()
        {
            // Uses the enum's integer value, which agrees with Equals comparing Channel only.
            return (int)Channel;
        }

        public override string ToString()
        {
            return this.LocalDescription;
        }
    }
}
