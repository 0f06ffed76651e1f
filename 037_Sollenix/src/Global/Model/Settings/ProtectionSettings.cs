/*
 * Holds the protection settings as a data contract made of flags, two nested settings objects and
 * a list of regional filter entries, and gives them value equality, a hash code and copying.
 * Equals compares every property and uses SequenceEqual for the regional list, and GetHashCode
 * mixes the same properties so that equal objects hash alike. Clone starts from a shallow copy and
 * then replaces the nested objects and the list with clones, so changing the copy leaves the
 * source alone. ToString renders indented JSON for logs through a resolver that drops chosen
 * members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SolleNix.Utils.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Sollenix.Global.Model.Settings
{
  #region Api Properties

  /// <summary>
  /// Each property below carries DataMember, so all of them belong to the serialized contract.
  /// </summary>
  [DataContract]
  public class ProtectionSettings : ICloneable
  {
    #region Public properties

    /// <summary>
    /// Is AdBlocker enabled
    /// </summary>
    [DataMember]
    public bool IsAdBlockerEnabled { get; set; }

    /// <summary>
    /// Is browsing security enabled
    /// </summary>
    [DataMember]
    public bool IsBrowsingSecurityEnabled { get; set; }

    /// <summary>
    /// Is parental control enabled
    /// </summary>
    [DataMember]
    public bool IsParentalControlEnabled { get; set; }

    /// <summary>
    /// Is extensions enabled
    /// </summary>
    [DataMember]
    public bool IsExtensionsEnabled { get; set; }

    /// <summary>
    /// Is stealth mode enabled
    /// </summary>
    [DataMember]
    public bool IsStealthModeEnabled { get; set; }

    /// <summary>
    /// Is automatic detection of filters based on user languages enabled
    /// </summary>
    [DataMember]
    public bool IsLanguagesFiltersAutoDetectionEnabled { get; set; }

    /// <summary>
    /// Is specific (regional) language filtering enabled
    /// </summary>
    [DataMember]
    public bool IsLanguageSpecificFilteringEnabled { get; set; }

    [DataMember]
    public bool IsAnnoyancesBlockingEnabled { get; set; }

    /// <summary>
    /// Is detecting ABP filters enabled
    /// </summary>
    [DataMember]
    public bool IsAbpFiltersDetectionEnabled { get; set; }

    [DataMember]
    public bool IsPopupNotificationsEnabled { get; set; }

    [DataMember]
    public bool IsSoundNotificationsEnabled { get; set; }

    /// <summary>
    /// Is sending statistic enabled
    /// </summary>
    [DataMember]
    public bool IsAnonymousStatisticEnabled { get; set; }

    /// <summary>
    /// Parental control settings
    /// </summary>
    [DataMember]
    public ParentalControlSettings ParentalControlSettings { get; set; }

    /// <summary>
    /// Stealth mode settings
    /// </summary>
    [DataMember]
    public StealthModeSettings StealthModeSettings { get; set; }

    [DataMember]
    public bool BasicProtectionEnabled { get; set; }

    [DataMember]
    public bool BlockSearchAdsAndSelfPromotion { get; set; }

    [DataMember]
    public bool UserRulesEnabled { get; set; }

    /// <summary>
    /// May be null. Equals, GetHashCode and Clone all handle a null list, and Equals treats a null
    /// list and an empty one as different.
    /// </summary>
    [DataMember]
    public List<RegionalFilterSetting> RegionalFilters { get; set; }

    #endregion

    /// <summary>
    /// Readable JSON for logs. The site lists of the parental control settings are dropped from the
    /// output.
    /// </summary>
    public override string ToString()
    {
      // The resolver is built on each call, so every ToString sets up its own ignore list.
      var resolver = new IgnorableSerializerContractResolver();
      resolver.Ignore(typeof (ParentalControlSettings), nameof(ParentalControlSettings.Whitelist), nameof(ParentalControlSettings.Blacklist));

      // ReferenceLoopHandling.Ignore makes Newtonsoft skip a property that would point back to an
      // object already being written, instead of throwing on a cycle.
      var settings = new JsonSerializerSettings
      {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        ContractResolver = resolver
      };

      // Serialize comes from SolleNix.Utils.Json and receives the indented formatting and the
      // settings built above.
      return this.Serialize(Formatting.Indented, settings);
    }

    /// <summary>
    /// Expects a non-null other, because the public override screens out null before calling in.
    /// Nested settings go through static object.Equals, which gives true for two nulls, false for
    /// one null, and otherwise defers to the nested type's Equals.
    /// </summary>
    protected bool Equals(ProtectionSettings other)
    {
      // Regional lists are compared element by element in order, using
      // RegionalFilterSetting.Equals. Two null lists match, but a null list against an empty one
      // does not.
      return
        IsAdBlockerEnabled == other.IsAdBlockerEnabled &&
        IsBrowsingSecurityEnabled == other.IsBrowsingSecurityEnabled &&
        IsParentalControlEnabled == other.IsParentalControlEnabled &&
        IsExtensionsEnabled == other.IsExtensionsEnabled &&
        IsStealthModeEnabled == other.IsStealthModeEnabled &&
        IsLanguagesFiltersAutoDetectionEnabled == other.IsLanguagesFiltersAutoDetectionEnabled &&
        IsAbpFiltersDetectionEnabled == other.IsAbpFiltersDetectionEnabled &&
        IsPopupNotificationsEnabled == other.IsPopupNotificationsEnabled &&
        IsSoundNotificationsEnabled == other.IsSoundNotificationsEnabled &&
        IsAnonymousStatisticEnabled == other.IsAnonymousStatisticEnabled &&
        IsLanguageSpecificFilteringEnabled == other.IsLanguageSpecificFilteringEnabled &&
        IsAnnoyancesBlockingEnabled == other.IsAnnoyancesBlockingEnabled &&
        Equals(ParentalControlSettings, other.ParentalControlSettings) &&
        Equals(StealthModeSettings, other.StealthModeSettings) &&
        BasicProtectionEnabled == other.BasicProtectionEnabled &&
        BlockSearchAdsAndSelfPromotion == other.BlockSearchAdsAndSelfPromotion &&
        UserRulesEnabled == other.UserRulesEnabled &&
        ((RegionalFilters == null && other.RegionalFilters == null) ||
         (RegionalFilters != null && other.RegionalFilters != null && RegionalFilters.SequenceEqual(other.RegionalFilters)));
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Because the exact runtime types are compared, an instance of a derived class never equals
      // a ProtectionSettings, which keeps the comparison symmetric.
      if (obj.GetType() != GetType()) return false;
      return Equals((ProtectionSettings) obj);
    }

    public override int GetHashCode()
    {
      // unchecked lets the repeated multiplication by 397 wrap around on overflow instead of
      // throwing in a checked build.
      unchecked
      {
        var hashCode = IsAdBlockerEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsBrowsingSecurityEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsParentalControlEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsExtensionsEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsStealthModeEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsLanguagesFiltersAutoDetectionEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsAbpFiltersDetectionEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsPopupNotificationsEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsSoundNotificationsEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsAnonymousStatisticEnabled.GetHashCode();
        // A null nested object adds 0, matching Equals, where two nulls count as equal.
        hashCode = (hashCode * 397) ^ (ParentalControlSettings != null ? ParentalControlSettings.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (StealthModeSettings != null ? StealthModeSettings.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ IsLanguageSpecificFilteringEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ IsAnnoyancesBlockingEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ BasicProtectionEnabled.GetHashCode();
        hashCode = (hashCode * 397) ^ BlockSearchAdsAndSelfPromotion.GetHashCode();
        hashCode = (hashCode * 397) ^ UserRulesEnabled.GetHashCode();
        // Only the list length enters the hash. Lists that are equal under SequenceEqual have the
        // same count, so equal objects still hash alike, and a null list and an empty one both
        // give 0.
        hashCode = (hashCode * 397) ^ (RegionalFilters != null ? RegionalFilters.Count : 0);
        return hashCode;
      }
    }

    public object Clone()
    {
      // MemberwiseClone copies every flag, and for now also the references to the nested objects
      // and the list, which the next lines replace.
      var clone = (ProtectionSettings) MemberwiseClone();

      clone.ParentalControlSettings = (ParentalControlSettings) ParentalControlSettings?.Clone();
      clone.StealthModeSettings = (StealthModeSettings) StealthModeSettings?.Clone();
      // A new list is built with each entry cloned. A null entry stays null, and a null list stays
      // null.
      clone.RegionalFilters = RegionalFilters?.Select(x => (RegionalFilterSetting) x?.Clone()).ToList();

      return clone;
    }
  }

  #endregion

  /// <summary>
  /// A single regional filter entry keyed by Region and Uid with an on/off flag. Its value equality
  /// is what SequenceEqual in ProtectionSettings relies on.
  /// </summary>
  [DataContract]
  public class RegionalFilterSetting : ICloneable
  {
    [DataMember]
    public string Region { get; set; }

    [DataMember]
    public string Uid { get; set; }

    [DataMember]
    public bool Enabled { get; set; }

    public override bool Equals(object obj)
    {
      // as accepts any RegionalFilterSetting, including a derived one, and yields null for
      // anything else, so both null and foreign types return false.
      var other = obj as RegionalFilterSetting;

      if (other == null)
        return false;

      // String == compares by value, and two null strings count as equal.
      return Region == other.Region &&
             Uid == other.Uid &&
             Enabled == other.Enabled;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Uses the same three properties as Equals, with 0 for a null string.
        var hashCode = Region != null ? Region.GetHashCode() : 0;
        hashCode = (hashCode * 397) ^ (Uid != null ? Uid.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ Enabled.GetHashCode();
        return hashCode;
      }
    }

    public object Clone()
    {
      // A shallow copy suffices because the members are two strings and a bool, and strings are
      // immutable.
      return MemberwiseClone();
    }
  }
}
