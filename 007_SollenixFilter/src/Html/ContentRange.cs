namespace Sollenix.Filter.Html
{
    /// <summary>
    /// Represents content range. 
    /// Allows us to cut element contents from the stream.
    /// </summary>
    public class ContentRange
    {
        /// <summary>
        /// Start and End are both inclusive byte offsets; a range from 5 to 7 covers three bytes.
        /// </summary>
        private readonly int m_Start;
        private readonly int m_End;
               
        public ContentRange(int start, int end)
        {
            m_Start = start;
            m_End = end;
        }

        /// <summary>
        /// Gets range start index.
        /// </summary>
        /// <value>
        /// The start.
        /// </value>
        public int Start
        {
            get { return m_Start; }
        }

        /// <summary>
        /// Gets range end index.
        /// </summary>
        /// <value>
        /// The end.
        /// </value>
        public int End
        {
            get { return m_End; }
        }

        /// <summary>
        /// Determines whether passed index is in range or not.
        /// </summary>
        /// <param name="index">The index.</param>
        public bool IsInRange(int index)
        {
            return index >= Start && index <= End;
        }
    }
}
