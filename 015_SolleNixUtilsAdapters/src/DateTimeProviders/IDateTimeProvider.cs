/*
 * Supplies the current local and UTC time through an interface instead of static DateTime calls.
 */
using System;

namespace SolleNix.Utils.Base.DateTimeProviders
{
    public interface IDateTimeProvider
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }
    }
}
