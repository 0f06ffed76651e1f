/*
 * Holds one process-wide map from exception types to strings. It starts empty and is filled by
 * other code.
 */
namespace Sollenix.UI.Utils
{
    using System;
    using System.Collections.Generic;

    public class CustomHandledWrappedExceptions
    {
        #region Public fields

        public static readonly Dictionary<Type, string> IgnoredExceptions = new Dictionary<Type, string>();

        #endregion
    }
}
