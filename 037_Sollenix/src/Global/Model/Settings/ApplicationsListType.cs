namespace Sollenix.Global.Model.Settings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Application list types
    /// </summary>
    [DataContract]
    public enum ApplicationsListType
    {
        /// <summary>
        /// List of browsers that are available on this computer
        /// </summary>
        [EnumMember]
        Browsers,

        /// <summary>
        /// System apps CUSTOM list of "No HTTP filtering" apps
        /// </summary>
        [EnumMember]
        HttpFilteringExclusionsApps,

        /// <summary>
        /// routing Driver Application list. Contain list of applications not included in the filtering
        /// </summary>
        [EnumMember]
        RouteExclusionsApps,

        /// <summary>
        /// List of applications that was explicitly added by user for HTTPS filtering
        /// </summary>
        [EnumMember]
        HttpsFilteringApps,

        /// <summary>
        /// The lists the service's application cache reads (031 ApplicationsListsCacheService):
        /// included and filtering-mode applications make up the filtered set; the routing and
        /// filtering problem lists name applications with known issues.
        /// </summary>
        [EnumMember]
        Included,

        [EnumMember]
        FilteringMode,

        [EnumMember]
        RoutingProblem,

        [EnumMember]
        FilteringProblem,

        [EnumMember]
        Known,

        [EnumMember]
        UserAdded
    }
}
