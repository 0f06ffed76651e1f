/*
 * Parses version text into four integer components plus optional prerelease and metadata strings,
 * compares versions by their numbers alone, and writes them back as text. TryParse cuts the
 * metadata, then the prerelease, off the end before splitting the rest on dots, and components the
 * text leaves out stay zero.
 */
namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A version of the form major.minor.patch[.build][-prerelease][+metadata], as library metadata
    /// and file versions write it.
    /// </summary>
    public struct SemVer
    {
        public int Major;

        public int Minor;

        public int Patch;

        /// <summary>
        /// Zero when the text has only two or three components.
        /// </summary>
        public int Build;

        public string Prerelease;

        public string Metadata;

        /// <summary>
        /// Parses two to four numeric components with an optional prerelease and metadata part.
        /// </summary>
        public static bool TryParse(string text, out SemVer version)
        {
            version = default(SemVer);
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            string rest = text.Trim();
            // Metadata is cut first, so a hyphen inside it stays there: "1.2.3-beta+exp-1" gives
            // Prerelease "beta" and Metadata "exp-1".
            int plus = rest.IndexOf('+');
            if (plus >= 0)
            {
                version.Metadata = rest.Substring(plus + 1);
                rest = rest.Substring(0, plus);
            }

            int dash = rest.IndexOf('-');
            if (dash >= 0)
            {
                version.Prerelease = rest.Substring(dash + 1);
                rest = rest.Substring(0, dash);
            }

            string[] parts = rest.Split('.');
            if (parts.Length < 2 || parts.Length > 4)
            {
                return false;
            }

            var numbers = new int[4];
            for (int i = 0; i < parts.Length; i++)
            {
                // NumberStyles.None rejects signs, spaces and empty parts, so "1..2" or "1.-2"
                // fail, as does a component above int.MaxValue.
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    return false;
                }
            }

            version.Major = numbers[0];
            version.Minor = numbers[1];
            version.Patch = numbers[2];
            version.Build = numbers[3];
            return true;
        }

        /// <summary>
        /// Compares the numeric components only: below zero when this version is older.
        /// </summary>
        public int CompareNumericComponents(SemVer other)
        {
            int result = Major.CompareTo(other.Major);
            if (result == 0)
            {
                result = Minor.CompareTo(other.Minor);
            }

            if (result == 0)
            {
                result = Patch.CompareTo(other.Patch);
            }

            // Prerelease and metadata play no part, so "1.0-beta" compares equal to "1.0".
            return result != 0 ? result : Build.CompareTo(other.Build);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", Major, Minor, Patch, Build)
                   + (Prerelease == null ? string.Empty : "-" + Prerelease)
                   + (Metadata == null ? string.Empty : "+" + Metadata);
        }
    }
}
