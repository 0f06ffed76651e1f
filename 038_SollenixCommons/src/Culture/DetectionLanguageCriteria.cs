using System.Collections.Generic;

namespace Sollenix.Commons.Culture
{
    /// <summary>
    /// Detection language criteria model
    /// </summary>
    public class DetectionLanguageCriteria
    {
        /// <summary>
        /// Domains list for the language detection.
        /// </summary>
        public List<string> Domains { get; private set; }
        
        /// <summary>
        /// List supported locales for the language detection.
        /// </summary>
        public List<string> SupportedLocales { get; private set; }
       
        /// <summary>
        /// Alphabet range for the language detection.
        /// </summary>
        public Range AlphabetRange { get; private set; }
       
        /// <summary>
        /// Code page for the language detection.
        /// </summary>
        public int CodePage { get; private set; }

        /// <summary>
        /// The lists are kept by reference, so later changes by the caller show through. A null
        /// alphabetRange makes SearchLetterInAlphabet return false. codePage stays -1 when none is
        /// given.
        /// </summary>
        public DetectionLanguageCriteria(List<string> domains, List<string> supportedLocales, Range alphabetRange = null, int codePage = -1)
        {
            Domains = domains;
            SupportedLocales = supportedLocales;
            AlphabetRange = alphabetRange;
            CodePage = codePage;
        }
    }

    /// <summary>
    /// Range class
    /// </summary>
    public class Range
    {
        /// <summary>
        /// Start range for the language detection.
        /// </summary>
        public byte[] Start { get; set; }

        /// <summary>
        /// Stop range for the language detection.
        /// </summary>
        public byte[] Stop { get; set; }
    }
}
