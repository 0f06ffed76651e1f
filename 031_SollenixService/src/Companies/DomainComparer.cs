/*
 * Orders domain strings longest first, so "ads.example.com" comes before "example.com" and a
 * sorted list iterates specific domains before their parents. Equal strings compare as 0; distinct
 * strings of equal length compare as 1.
 */
using System.Collections.Generic;

namespace Sollenix.Service.Companies
{
    /// <summary>
    /// Orders domains so that longer ones come first
    /// </summary>
    internal class DomainComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x == y)
            {
                return 0;
            }

            if (x == null || y == null)
            {
                return 1;
            }

            if (x.Length == y.Length)
            {
                return 1;
            }

            return -x.Length.CompareTo(y.Length);
        }
    }
}
