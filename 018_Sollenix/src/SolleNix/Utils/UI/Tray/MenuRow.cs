namespace SolleNix.Utils.UI.Tray
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One row of the tray icon's menu: its text, what a click does, and the checks that show,
    /// enable or tick it when the menu is refreshed. A row with children opens a submenu; the
    /// header "-" makes a separator.
    /// </summary>
    public class MenuRow
    {
        public string Header { get; set; }

        public Action Command { get; set; }

        /// <summary>
        /// Null means always visible.
        /// </summary>
        public Func<bool> IsVisible { get; set; }

        /// <summary>
        /// Null means always enabled.
        /// </summary>
        public Func<bool> IsEnabled { get; set; }

        /// <summary>
        /// Null means the row carries no tick.
        /// </summary>
        public Func<bool> IsChecked { get; set; }

        public Func<bool> IsBold { get; set; }

        public List<MenuRow> Children { get; set; }
    }
}
