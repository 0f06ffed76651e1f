namespace Sollenix.Helpers
{
    /// <summary>
    /// Tags that mark the controls the settings search looks through (set as Tag in the views)
    /// </summary>
    public static class AssociationNames
    {
        public const string REGULAR_SEARCH = nameof(REGULAR_SEARCH);
        public const string REQUIRED_SEARCH = nameof(REQUIRED_SEARCH);
        public const string HEAD_SEARCH = nameof(HEAD_SEARCH);
    }
}
