/*
 * A subclass fills MenuRows in InitializeMenuItemsAsync. OnInitializeSuccessAsync then turns that
 * tree into ToolStrip items through AddItems, which records every item, submenu items included, in
 * m_Rows. RefreshStatus walks that flat map and applies each row's delegates. It runs when the
 * menu opens and, through UpdateStatusThrottle's one-shot timer, once per burst of change reports.
 * m_StatusTimer is shared between callers and the thread-pool timer callback, so it is only
 * touched under m_ThrottleSyncRoot.
 */
namespace SolleNix.Utils.UI.Tray
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Media.Imaging;
    using SolleNix.Utils.UI.Wpf;

    /// <summary>
    /// The tray icon and its right-click menu. A subclass fills <see cref="MenuRows"/>; this class
    /// turns them into menu items and re-reads their visible, enabled, checked and bold states when the
    /// menu opens and, throttled, when the subclass reports a change.
    /// </summary>
    public abstract class TaskBarMenuBase
    {
        /// <summary>
        /// A row whose header is exactly this string becomes a separator, and its Command and
        /// Children are ignored. Its visibility and enabled delegates still apply.
        /// </summary>
        private const string SEPARATOR_HEADER = "-";
        /// <summary>
        /// For example, calls at 0, 100 and 400 ms give one refresh at about 500 ms, and a call at
        /// 600 ms starts a new timer.
        /// </summary>
        private const int STATUS_THROTTLE_MS = 500;

        /// <summary>
        /// A flat map from each created item to its row, so one loop refreshes nested submenus too.
        /// </summary>
        private readonly Dictionary<ToolStripItem, MenuRow> m_Rows = new Dictionary<ToolStripItem, MenuRow>();
        /// <summary>
        /// Guards m_StatusTimer, which is set by callers on any thread and cleared by the timer
        /// callback.
        /// </summary>
        private readonly object m_ThrottleSyncRoot = new object();
        private System.Threading.Timer m_StatusTimer;

        protected TaskBarMenuBase(TrayPopupManagerBase trayPopupManager)
        {
            TrayPopupManager = trayPopupManager;
        }

        protected TrayPopupManagerBase TrayPopupManager { get; }

        protected NotifyIcon NotifyIcon { get; private set; }

        protected ContextMenuStrip ContextMenuStrip { get; private set; }

        /// <summary>
        /// The top-level rows, set by <see cref="InitializeMenuItemsAsync"/>.
        /// </summary>
        protected List<MenuRow> MenuRows { get; set; }

        protected abstract string TaskbarTooltip { get; }

        protected abstract Task InitializeMenuItemsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Creates the icon and its menu (call it on the UI thread), lets the subclass build its
        /// rows, then shows the icon and subscribes to events.
        /// </summary>
        protected async void OnInitializeSuccessAsync()
        {
            ContextMenuStrip = new ContextMenuStrip();
            NotifyIcon = new NotifyIcon { ContextMenuStrip = ContextMenuStrip };

            await InitializeMenuItemsAsync(CancellationToken.None);

            // Clearing the map and the items first keeps a repeated call from leaving stale items
            // or map entries. The states are applied before the icon becomes visible.
            WpfUtils.RunOnUiThread(() =>
            {
                m_Rows.Clear();
                ContextMenuStrip.Items.Clear();
                AddItems(ContextMenuStrip.Items, MenuRows);
                RefreshStatus();
                NotifyIcon.Visible = true;
            });
            // Opening is subscribed only here, so UnsubscribeFromEvents has nothing to remove
            // before initialisation.
            SubscribeToEvents();
        }

        protected virtual void SubscribeToEvents()
        {
            ContextMenuStrip.Opening += OnMenuOpening;
        }

        protected virtual void UnsubscribeFromEvents()
        {
            ContextMenuStrip.Opening -= OnMenuOpening;
        }

        /// <summary>
        /// Refreshes the rows' states once, <see cref="STATUS_THROTTLE_MS"/> after the first of a
        /// burst of calls.
        /// </summary>
        protected void UpdateStatusThrottle()
        {
            lock (m_ThrottleSyncRoot)
            {
                // A pending timer means a refresh is already scheduled, so this call is absorbed
                // into it.
                if (m_StatusTimer != null)
                {
                    return;
                }

                // A period of Timeout.Infinite makes the timer fire once.
                m_StatusTimer = new System.Threading.Timer(OnStatusTimer, null, STATUS_THROTTLE_MS, Timeout.Infinite);
            }
        }

        /// <summary>
        /// The icon stored under <paramref name="resourceName"/> in the application's resources
        /// (an icon or a bitmap), or null when there is none.
        /// </summary>
        protected static Icon GetIconByResourceName(string resourceName)
        {
            object resource = System.Windows.Application.Current?.TryFindResource(resourceName);
            if (resource is Icon icon)
            {
                return icon;
            }

            // A missing resource, no running WPF application, or any other resource type gives
            // null.
            if (!(resource is BitmapSource bitmapSource))
            {
                return null;
            }

            // The WPF bitmap is re-encoded as PNG in memory so that a GDI+ Bitmap can load it and
            // yield an icon handle.
            using (var stream = new MemoryStream())
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(stream);
                stream.Position = 0;
                using (var bitmap = new Bitmap(stream))
                {
                    return Icon.FromHandle(bitmap.GetHicon());
                }
            }
        }

        private void OnStatusTimer(object state)
        {
            lock (m_ThrottleSyncRoot)
            {
                // The timer field is cleared before the refresh, so a report arriving during the
                // refresh schedules a new one instead of being dropped.
                m_StatusTimer?.Dispose();
                m_StatusTimer = null;
            }

            // The refresh sets WinForms item properties, so it is moved off the timer's
            // thread-pool thread.
            WpfUtils.RunOnUiThread(RefreshStatus);
        }

        private void OnMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RefreshStatus();
        }

        private void AddItems(ToolStripItemCollection items, IEnumerable<MenuRow> rows)
        {
            // A null list, such as MenuRows never set by the subclass, adds no items.
            if (rows == null)
            {
                return;
            }

            foreach (MenuRow row in rows)
            {
                ToolStripItem item;
                if (row.Header == SEPARATOR_HEADER)
                {
                    item = new ToolStripSeparator();
                }
                else
                {
                    var menuItem = new ToolStripMenuItem(row.Header);
                    // A row with children gets a submenu and its Command is not wired. An empty
                    // child list still makes an empty submenu.
                    if (row.Children != null)
                    {
                        AddItems(menuItem.DropDownItems, row.Children);
                    }
                    else if (row.Command != null)
                    {
                        // The delegate is captured once, so a later change to row.Command does not
                        // affect the click.
                        Action command = row.Command;
                        menuItem.Click += (sender, args) => command();
                    }

                    item = menuItem;
                }

                m_Rows[item] = row;
                items.Add(item);
            }
        }

        private void RefreshStatus()
        {
            foreach (KeyValuePair<ToolStripItem, MenuRow> pair in m_Rows)
            {
                MenuRow row = pair.Value;
                // A null delegate counts as true. For example, a row with no IsVisible is always
                // shown.
                pair.Key.Visible = row.IsVisible == null || row.IsVisible();
                pair.Key.Enabled = row.IsEnabled == null || row.IsEnabled();
                // Separators are not menu items, so IsChecked never applies to them.
                if (pair.Key is ToolStripMenuItem menuItem && row.IsChecked != null)
                {
                    menuItem.Checked = row.IsChecked();
                }

                if (row.IsBold != null)
                {
                    bool isBold = row.IsBold();
                    // A new Font is built only when the boldness changes, keeping the family and
                    // size, so repeated openings do not create fonts.
                    if (pair.Key.Font.Bold != isBold)
                    {
                        pair.Key.Font = new System.Drawing.Font(pair.Key.Font, isBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
                    }
                }
            }
        }
    }
}
