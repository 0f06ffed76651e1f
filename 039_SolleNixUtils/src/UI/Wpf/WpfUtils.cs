namespace SolleNix.Utils.UI.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// WPF helpers: running work on the UI thread, focus, window dragging and tree search.
    /// </summary>
    public static class WpfUtils
    {
        private static Dispatcher dispatcher;

        /// <summary>
        /// The UI dispatcher; by default the application's.
        /// </summary>
        public static void SetDispatcher(Dispatcher uiDispatcher)
        {
            dispatcher = uiDispatcher;
        }

        /// <summary>
        /// Runs the action on the UI thread: queued and returning at once when async, else waiting
        /// for it. On the UI thread itself it runs directly, unless alwaysQueue asks to queue it
        /// behind the work already there. Without a UI dispatcher it runs on the caller's thread.
        /// </summary>
        public static void RunOnUiThread(Action action, bool isAsync = false, bool alwaysQueue = false, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            var ui = dispatcher ?? ApplicationDispatcher();
            if (ui == null || ui.HasShutdownStarted || (ui.CheckAccess() && !alwaysQueue))
            {
                action();
                return;
            }

            Queue(ui, action, isAsync, priority);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Queue(Dispatcher ui, Action action, bool isAsync, DispatcherPriority priority)
        {
            if (isAsync || ui.CheckAccess())
            {
                ui.BeginInvoke(action, priority);
            }
            else
            {
                ui.Invoke(action, priority);
            }
        }

        /// <summary>
        /// The running WPF application's dispatcher, if any. This and Queue are methods of their own so that
        /// RunOnUiThread loads where the WPF framework is absent or partial (Mono) when a dispatcher was set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Dispatcher ApplicationDispatcher()
        {
            return Application.Current?.Dispatcher;
        }

        /// <summary>
        /// Starts dragging the window with the left mouse button; a press that is no longer
        /// down is ignored.
        /// </summary>
        public static void DragMoveQuietly(Window window, MouseButtonEventArgs e)
        {
            if (window == null || e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            try
            {
                window.DragMove();
            }
            catch (InvalidOperationException ex)
            {
                Logger.Verbose("Window drag ignored: {0}", ex.Message);
            }
        }

        public static void ShiftFocusToFrameworkElement(FrameworkElement element)
        {
            element.Focus();
            Keyboard.Focus(element);
        }

        public static void ShiftFocusToTextBoxAndSelectContent(TextBox textBox)
        {
            ShiftFocusToFrameworkElement(textBox);
            textBox.SelectAll();
        }

        /// <summary>
        /// The nearest ancestor of the type in the visual tree, or null.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
