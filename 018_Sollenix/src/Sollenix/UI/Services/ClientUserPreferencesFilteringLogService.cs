using System;
using System.Windows;
using Sollenix.Ipc.Contract;
using Sollenix.UI.Model;
using Sollenix.UI.Utilities;
using Sollenix.UI.Service;
using Sollenix.Ipc.Client;

namespace Sollenix.UI.Services
{
    public class ClientUserPreferencesFilteringLogService : IClientUserPreferencesFilteringLogService
    {
        /// <summary>
        /// The percentage of the window that must be visible on the screen (if the window position is saved).
        /// </summary>
        private const double FILTERING_LOG_VISIBLE_PART_PERCENT = 0.1;

        /// <summary>
        /// The window has a wide border that affects the window size
        /// </summary>
        private const double WINDOW_BORDER_OFFSET = 50;

        /// <summary>
        /// Gets or sets the type of the associated shown.
        /// </summary>
        /// <value>
        /// The type of the associated shown.
        /// </value>
        public AssociatedShownType AssociatedShownType
        {
            get { return UiSettings.Default.AssociatedShownType; }
            set { UiSettings.Default.AssociatedShownType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the associated shown party.
        /// </summary>
        /// <value>
        /// The type of the associated shown party.
        /// </value>
        public AssociatedShownPartyType AssociatedShownPartyType
        {
            get { return UiSettings.Default.AssociatedShownPartyType; }
            set { UiSettings.Default.AssociatedShownPartyType = value; }
        }

        /// <summary>
        /// Gets or sets the filtering log details fraction.
        /// </summary>
        /// <value>
        /// The filtering log details fraction.
        /// </value>
        public double FilteringLogDetailsWidthFraction
        {
            get { return UiSettings.Default.FilteringLogDetailsWidthFraction; }
            set { UiSettings.Default.FilteringLogDetailsWidthFraction = value; }
        }

        public void SetNormalWindowStates()
        {
            // A window restored minimized would be invisible on open, so a saved Minimized state
            // is turned into Normal.
            if (FilteringLogWindowState == WindowState.Minimized)
            {
                FilteringLogWindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Gets or sets the filtering log window state.
        /// </summary>
        /// <value>
        /// The filtering log window state.
        /// </value>
        public WindowState FilteringLogWindowState
        {
            get { return UiSettings.Default.FilteringLogState; }
            set { UiSettings.Default.FilteringLogState = value; }
        }

        /// <summary>
        /// Gets or sets the filtering log window top.
        /// </summary>
        /// <value>
        /// The filtering log window top.
        /// </value>
        public double FilteringLogWindowTop
        {
            get
            {
                // Avoid spawning window outside of screen's boundaries
                if (UiSettings.Default.FilteringLogTop > SystemParameters.VirtualScreenHeight * (1 - FILTERING_LOG_VISIBLE_PART_PERCENT) ||
                    UiSettings.Default.FilteringLogTop < 0)
                {
                    UiSettings.Default.FilteringLogTop = double.NaN;
                }
                return UiSettings.Default.FilteringLogTop;
            }
            set { UiSettings.Default.FilteringLogTop = value; }
        }

        /// <summary>
        /// Gets or sets the filtering log window height.
        /// </summary>
        /// <value>
        /// The filtering log window height.
        /// </value>
        public double FilteringLogWindowHeight
        {
            get
            {
                // Size is capped on read only; the stored value keeps what the user last set.
                return Math.Min(UiSettings.Default.FilteringLogHeight, SystemParameters.VirtualScreenHeight - WINDOW_BORDER_OFFSET);
            }
            set
            {
                // Sizes are stored only in Normal state so maximized dimensions do not overwrite
                // the restored size.
                if (FilteringLogWindowState == WindowState.Normal)
                {
                    UiSettings.Default.FilteringLogHeight = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filtering log window width.
        /// </summary>
        /// <value>
        /// The filtering log window width.
        /// </value>
        public double FilteringLogWindowWidth
        {
            get
            {
                return Math.Min(UiSettings.Default.FilteringLogWidth, SystemParameters.VirtualScreenWidth - WINDOW_BORDER_OFFSET);
            }
            set
            {
                if (FilteringLogWindowState == WindowState.Normal)
                {
                    UiSettings.Default.FilteringLogWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the filtering log window left.
        /// </summary>
        /// <value>
        /// The filtering log window left.
        /// </value>
        public double FilteringLogWindowLeft
        {
            get
            {
                // Avoid spawning window outside of screen's boundaries
                if (UiSettings.Default.FilteringLogLeft >= SystemParameters.VirtualScreenWidth * (1 - FILTERING_LOG_VISIBLE_PART_PERCENT))
                {
                    UiSettings.Default.FilteringLogLeft = double.NaN;
                }
                return UiSettings.Default.FilteringLogLeft;
            }
            set { UiSettings.Default.FilteringLogLeft = value; }
        }
    }
}
