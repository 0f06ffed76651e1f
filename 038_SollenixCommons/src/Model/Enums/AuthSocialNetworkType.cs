namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Type of social network track
    /// </summary>
    public enum AuthSocialNetworkType
    {
        /// <summary>
        /// Values are implicit, so Email is 0 and order sets every number.
        /// </summary>
        Email,
        Apple,
        Google,
        Facebook
    }
}
