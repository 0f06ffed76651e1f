namespace Sollenix.UI
{
    /// <summary>
    /// Resource keys of the client UI (filter ids and names, the special-build status). The resource data is
    /// not in the first commit: each key is written from its name.
    /// </summary>
    public static class UIConstants
    {
        public const string filter_id_separator = nameof(filter_id_separator);

        public const string filter_id_userfilter_name = nameof(filter_id_userfilter_name);

        public const string filter_name_Strip_Url_users = nameof(filter_name_Strip_Url_users);

        public const string special_build_obronix_status = nameof(special_build_obronix_status);
    }
}
