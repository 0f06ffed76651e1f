using System;

namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// Class helper for error
    /// </summary>
    public static class ErrorHelper
    {
        /// <summary>
        /// Verifies the succeeded.
        /// </summary>
        /// <param name="hresult">The hresult.</param>
        /// <exception cref="System.Exception"></exception>
        public static void VerifySucceeded(uint hresult)
        {
            // Only 0 and 1 are accepted; any other value throws, with the code shown in
            // hexadecimal.
            if (hresult > 1)
                throw new Exception("Failed with HRESULT: " + hresult.ToString("X"));
        }
    }
}
