using System;
using System.Collections.Generic;
using SolleNix.Utils.Windows.Models;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Two installed applications are equal when their ids match, as the
    /// UI's ClientServiceLocator registers it for the applications lists.
    /// </summary>
    public class InstalledApplicationIdEqualityComparer : IEqualityComparer<IInstalledApplication>
    {
        public bool Equals(IInstalledApplication x, IInstalledApplication y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return string.Equals(x.Id, y.Id, StringComparison.Ordinal);
        }

        public int GetHashCode(IInstalledApplication obj)
        {
            return obj?.Id == null ? 0 : StringComparer.Ordinal.GetHashCode(obj.Id);
        }
    }
}
