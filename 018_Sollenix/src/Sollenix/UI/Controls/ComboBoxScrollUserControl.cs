namespace Sollenix.UI.Controls
{
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    using Sollenix.Helpers;

    using SolleNix.Utils.Common;

    /// <summary>
    /// The combo box scroll user control.
    /// </summary>
    public abstract class ComboBoxScrollUserControl : UserControl
    {
        /// <summary>
        /// Gets the scroll speed.
        /// </summary>
        protected virtual double ScrollSpeed
        {
            get
            {
                // This is the factor passed to SlowScroll. Derived controls can override it to
                // change the wheel speed.
                return 0.02;
            }
        }

        /// <summary>
        /// The m_inner scroll viewer.
        /// </summary>
        private SlowScrollViewer m_InnerScrollViewer;

        /// <summary>
        /// Gets the inner scroll viewer.
        /// </summary>
        private SlowScrollViewer InnerScrollViewer
        {
            get
            {
                if (m_InnerScrollViewer == null)
                {
                    // Takes the first popup named PART_Popup anywhere under the main window.
                    // Nothing is cached until a viewer is found, so the lookup repeats on each
                    // wheel event until then.
                    var popup = WpfSearchEngineHelper.FindVisualChildrenByType<Popup>(App.MainAppWindow).FirstOrDefault(a => a.Name == "PART_Popup");
                    if (popup == null)
                    {
                        return null;
                    }

                    m_InnerScrollViewer = WpfSearchEngineHelper.FindVisualChildrenByType<SlowScrollViewer>(popup.Child).FirstOrDefault();
                }

                return m_InnerScrollViewer;
            }
        }

        /// <summary>
        /// The combo box_ on preview mouse wheel.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected void ComboBox_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scroller = InnerScrollViewer;
            if (scroller == null)
            {
                return;
            }

            // The wheel event is only consumed once a viewer exists; otherwise the default
            // scrolling runs.
            e.Handled = true;
            scroller.SlowScroll(e, ScrollSpeed);
        }
    }
}
