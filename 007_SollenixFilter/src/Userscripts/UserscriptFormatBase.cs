namespace Sollenix.Filter.Userscripts
{
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Base of the text template UserscriptFormat: the text being generated, Write and the
    /// culture-invariant value formatting that TransformText uses.
    /// </summary>
    public class UserscriptFormatBase
    {
        private StringBuilder m_GenerationEnvironment;
        private readonly ToStringInstanceHelper m_ToStringHelper = new ToStringInstanceHelper();

        /// <summary>
        /// The text generated so far
        /// </summary>
        protected StringBuilder GenerationEnvironment
        {
            get { return m_GenerationEnvironment ?? (m_GenerationEnvironment = new StringBuilder()); }
            set { m_GenerationEnvironment = value; }
        }

        /// <summary>
        /// Formats values for the generated text
        /// </summary>
        public ToStringInstanceHelper ToStringHelper
        {
            get { return m_ToStringHelper; }
        }

        /// <summary>
        /// Appends text to the generated text
        /// </summary>
        public void Write(string textToAppend)
        {
            if (!string.IsNullOrEmpty(textToAppend))
            {
                GenerationEnvironment.Append(textToAppend);
            }
        }

        /// <summary>
        /// Formats values with the invariant culture
        /// </summary>
        public class ToStringInstanceHelper
        {
            public string ToStringWithCulture(object objectToConvert)
            {
                if (objectToConvert == null)
                {
                    throw new ArgumentNullException("objectToConvert");
                }
                var formattable = objectToConvert as IFormattable;
                return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : objectToConvert.ToString();
            }
        }
    }
}
