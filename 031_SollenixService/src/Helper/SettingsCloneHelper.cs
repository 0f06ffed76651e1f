/*
 * Returns a typed copy of a settings object through its ICloneable.Clone. For a null source it
 * logs a warning and returns null instead.
 */
using SolleNix.Utils.Base.Logging;
using System;

namespace Sollenix.Service.Helper
{
    public static class SettingsCloneHelper
    {
        public static T CloneCurrentSettings<T>(T source) where T : class, ICloneable
        {
            if (source == null)
            {
                Logger.Warn("Cannot clone settings because the source instance is null. Expected type: {0}", typeof(T).Name);
                return default;
            }

            return (T)source.Clone();
        }
    }
}
