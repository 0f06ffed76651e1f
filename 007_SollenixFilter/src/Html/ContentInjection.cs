namespace Sollenix.Filter.Html
{
    /// <summary>
    /// Represents content injection. 
    /// Allows us to inject some content before byte at index. 
    /// Is used for CSS and javascript injection.
    /// </summary>
    public class ContentInjection
    {
        /// <summary>
        /// Index is a byte offset into the page content; the content is written before the byte at
        /// that offset.
        /// </summary>
        private readonly int m_Index;
        private readonly string m_Content;
        
        public ContentInjection(int index, string content)
        {
            m_Index = index;
            m_Content = content;
        }

        /// <summary>
        /// Gets inject index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index
        {
            get { return m_Index; }
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public string Content
        {
            get
            {
                return m_Content;
            }
        }

    }
}
