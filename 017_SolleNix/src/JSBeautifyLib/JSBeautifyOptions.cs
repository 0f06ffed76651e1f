namespace JSBeautifyLib
{
    /// <summary>
    /// Class with the properties for serialization
    /// NOTE: Names of the properties must be equal names of properties of the Options object of js-beautify library
    /// </summary>
    public class JSBeautifyOptions
    {
        /// <summary>
        /// Gets or sets the value which determines the size of indentation
        /// </summary>
        public int? indent_size { get; set; }

        /// <summary>
        /// Gets or sets the value of indentation character (like a ' ' for spaces and '\t' for tabulation)
        /// </summary>
        public char? indent_char { get; set; }

        /// <summary>
        /// Gets or sets the start level of indentation
        /// </summary>
        public int? indent_level { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we should preserve new lines
        /// </summary>
        public bool? preserve_newlines { get; set; }
    }
}
