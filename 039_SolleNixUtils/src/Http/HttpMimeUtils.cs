namespace SolleNix.Utils.Http
{
    /// <summary>
    /// Checks on HTTP responses.
    /// </summary>
    public static class HttpMimeUtils
    {
        /// <summary>
        /// A 2xx status code
        /// </summary>
        public static bool IsSuccess(int statusCode)
        {
            return statusCode >= StatusCode.SC_200_OK && statusCode < StatusCode.SC_300_MULTIPLE_CHOICES;
        }
    }
}
