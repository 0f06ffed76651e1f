/*
 * Error categories for Safebrowsing failures, covering several HTTP error conditions and an
 * unknown case.
 */
namespace Sollenix.Safebrowsing
{
    #region Enums

    public enum SafebrowsingErrorCode
    {
        Unknown,
        BadRequest,
        NotAuthorized,
        Forbidden,
        ServiceUnavailable,
        HttpVersionNotSupported
    }

    #endregion
}
