using System;
using System.Windows;
using Sollenix.Ipc.Contract;
using Sollenix.UI.Utilities;
using Sollenix.UI.Service;
using Sollenix.Ipc.Client;

namespace Sollenix.UI.Services
{
    public class ClientUserPreferencesFilterSubscriptionService : IClientUserPreferencesFilterSubscriptionService
    {
        /// <summary>
        /// The percentage of the window that must be visible on the screen (if the window position is saved).
        /// </summary>
        private const double FILTER_EDITOR_VISIBLE_PART_PERCENT = 0.1;

        /// <summary>
        /// The window has a wide border that affects the window size
        /// </summary>
        private const double WINDOW_BORDER_OFFSET = 50;

        /// <summary>
        /// Gets or sets the filter subscription search text.
        /// </summary>
        /// <value>
        /// The filter subscription search text.
        /// </value>
        public string FilterSubscriptionSearchText
        {
            get { return UiSettings.Default.FilterSubscriptionSearchText; }
            set { UiSettings.Default.FilterSubscriptionSearchText = value; }
        }

        /// <summary>
        /// Gets or sets the dns filter subscription search text.
        /// </summary>
        /// <value>
        /// The filter subscription search text.
        /// </value>
        public string DnsFilterSubscriptionSearchText
        {
            get { return UiSettings.Default.DnsFilterSubscriptionSearchText; }
            set { UiSettings.Default.DnsFilterSubscriptionSearchText = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window top.
        /// </summary>
        /// <value>
        /// The filter editor window top.
        /// </value>
        public double FilterEditorWindowTop
        {
            get
            {
                // Avoid spawning window outside of screen's boundaries
                if (UiSettings.Default.FilterEditorTop > SystemParameters.VirtualScreenHeight * (1 - FILTER_EDITOR_VISIBLE_PART_PERCENT) ||
                    UiSettings.Default.FilterEditorTop < 0)
                {
                    UiSettings.Default.FilterEditorTop = double.NaN;
                }
                return UiSettings.Default.FilterEditorTop;
            }
            set { UiSettings.Default.FilterEditorTop = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window left.
        /// </summary>
        /// <value>
        /// The filter editor window left.
        /// </value>
        public double FilterEditorWindowLeft
        {
            get
            {
                // Avoid spawning window outside of screen's boundaries
                if (UiSettings.Default.FilterEditorLeft > SystemParameters.VirtualScreenWidth * (1 - FILTER_EDITOR_VISIBLE_PART_PERCENT) ||
                    UiSettings.Default.FilterEditorLeft < 0)
                {
                    UiSettings.Default.FilterEditorLeft = double.NaN;
                }
                return UiSettings.Default.FilterEditorLeft;
            }
            set { UiSettings.Default.FilterEditorLeft = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window height.
        /// </summary>
        /// <value>
        /// The filter editor window height.
        /// </value>
        public double FilterEditorWindowHeight
        {
            get
            {
                // Capped to the screen minus the border, e.g. a saved 2000 on a 1080-high screen
                // reads as 1030.
                return Math.Min(UiSettings.Default.FilterEditorHeight, SystemParameters.VirtualScreenHeight - WINDOW_BORDER_OFFSET);
            }
            set
            {
                // Ignores sizes reported while maximized or minimized so the restored size
                // survives.
                if (FilterEditorWindowState == WindowState.Normal)
                {
                    UiSettings.Default.FilterEditorHeight = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter editor window width.
        /// </summary>
        /// <value>
        /// The filter editor window width.
        /// </value>
        public double FilterEditorWindowWidth
        {
            get
            {
                return Math.Min(UiSettings.Default.FilterEditorWidth, SystemParameters.VirtualScreenWidth - WINDOW_BORDER_OFFSET);
            }
            set
            {
                if (FilterEditorWindowState == WindowState.Normal)
                {
                    UiSettings.Default.FilterEditorWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter editor window state.
        /// </summary>
        /// <value>
        /// The filter editor window state.
        /// </value>
        public WindowState FilterEditorWindowState
        {
            get { return UiSettings.Default.FilterEditorState; }
            set { UiSettings.Default.FilterEditorState = value; }
        }

        public void SetNormalWindowStates()
        {
            // Only the regular filter editor is normalized here; the DNS editor state is left as
            // saved.
            if (FilterEditorWindowState == WindowState.Minimized)
            {
                FilterEditorWindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Gets or sets the filter editor window top.
        /// </summary>
        /// <value>
        /// The filter editor window top.
        /// </value>
        public double DnsFilterEditorWindowTop
        {
            get
            {
                // Avoid spawning window outside of screen's boundaries
                if (UiSettings.Default.DnsFilterEditorTop > SystemParameters.VirtualScreenHeight * (1 - FILTER_EDITOR_VISIBLE_PART_PERCENT) ||
                    UiSettings.Default.DnsFilterEditorTop < 0)
                {
                    UiSettings.Default.DnsFilterEditorTop = double.NaN;
                }
                return UiSettings.Default.DnsFilterEditorTop;
            }
            set { UiSettings.Default.DnsFilterEditorTop = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window left.
        /// </summary>
        /// <value>
        /// The filter editor window left.
        /// </value>
        public double DnsFilterEditorWindowLeft
        {
            get
            {
                // Avoid spawning window outside of screen's boundaries
                if (UiSettings.Default.DnsFilterEditorLeft > SystemParameters.VirtualScreenWidth * (1 - FILTER_EDITOR_VISIBLE_PART_PERCENT) ||
                    UiSettings.Default.DnsFilterEditorLeft < 0)
                {
                    UiSettings.Default.DnsFilterEditorLeft = double.NaN;
                }
                return UiSettings.Default.DnsFilterEditorLeft;
            }
            set { UiSettings.Default.DnsFilterEditorLeft = value; }
        }

        /// <summary>
        /// Gets or sets the filter editor window height.
        /// </summary>
        /// <value>
        /// The filter editor window height.
        /// </value>
        public double DnsFilterEditorWindowHeight
        {
            get
            {
                return Math.Min(UiSettings.Default.DnsFilterEditorHeight, SystemParameters.VirtualScreenHeight - WINDOW_BORDER_OFFSET);
            }
            set
            {
                // Gated by the DNS editor's own state, not the regular editor's.
                if (DnsFilterEditorWindowState == WindowState.Normal)
                {
                    UiSettings.Default.DnsFilterEditorHeight = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter editor window width.
        /// </summary>
        /// <value>
        /// The filter editor window width.
        /// </value>
        public double DnsFilterEditorWindowWidth
        {
            get
            {
                return Math.Min(UiSettings.Default.DnsFilterEditorWidth, SystemParameters.VirtualScreenWidth - WINDOW_BORDER_OFFSET);
            }
            set
            {
                if (DnsFilterEditorWindowState == WindowState.Normal)
                {
                    UiSettings.Default.DnsFilterEditorWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter editor window state.
        /// </summary>
        /// <value>
        /// The filter editor window state.
        /// </value>
        public WindowState DnsFilterEditorWindowState
        {
            get { return UiSettings.Default.DnsFilterEditorState; }
            set { UiSettings.Default.DnsFilterEditorState = value; }
        }
    }
}
