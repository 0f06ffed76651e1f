namespace Sollenix.UI.Controls
{
    /// <summary>
    /// The switchable slow scroll viewer.
    /// </summary>
    public class SwitchableSlowScrollViewer : SlowScrollViewer
    {
        /// <summary>
        /// The m_custom scrolling enabled.
        /// </summary>
        private bool m_CustomScrollingEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether is custom scrolling enabled.
        /// </summary>
        public bool IsCustomScrollingEnabled
        {
            get
            {
                return m_CustomScrollingEnabled;
            }
            set
            {
                if (value)
                {
                    // The handler is attached only on a false-to-true change and detached only on
                    // true-to-false, so it is never added twice.
                    if (!m_CustomScrollingEnabled)
                    {
                        PreviewMouseWheel += SlowScrollViewer_PreviewMouseWheel;
                    }
                }
                else if (m_CustomScrollingEnabled)
                {
                    PreviewMouseWheel -= SlowScrollViewer_PreviewMouseWheel;
                }

                m_CustomScrollingEnabled = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchableSlowScrollViewer"/> class.
        /// </summary>
        public SwitchableSlowScrollViewer()
        {
            // Starts enabled without attaching a handler here, so the first set to true does
            // nothing.
            m_CustomScrollingEnabled = true;
        }
    }
}
