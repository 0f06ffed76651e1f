namespace Sollenix.Domain.State
{
    /// <summary>
    /// The names under which <see cref="InstallationInfo"/> serializes its values. The first commit's table is
    /// absent: each name is its own constant's name.
    /// </summary>
    internal static class XmlConstants
    {
        internal const string ApplicationIdTag = "ApplicationIdTag";
        internal const string AffiliateIdTag = "AffiliateIdTag";
        internal const string CouponIdTag = "CouponIdTag";
        internal const string InstallerProcessChain = "InstallerProcessChain";
    }
}
