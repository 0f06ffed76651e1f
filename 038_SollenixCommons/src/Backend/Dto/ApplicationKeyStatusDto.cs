namespace Sollenix.Commons.Backend.Dto
{
    /// <summary>
    /// The application key status codes of ApplicationStatusDto.ApplicationKeyStatus, as LicenseInfo names them.
    /// The server's codes are not in the first commit; the values are the constants' names.
    /// </summary>
    public static class ApplicationKeyStatusDto
    {
        public const string CODENOTEXIST = "CODENOTEXIST";
        public const string EXPIRED = "EXPIRED";
        public const string MAXCOMPUTERS_EXCEED = "MAXCOMPUTERS_EXCEED";
        public const string CODEBLOCKED = "CODEBLOCKED";
        public const string CODEVALID = "CODEVALID";
    }
}
