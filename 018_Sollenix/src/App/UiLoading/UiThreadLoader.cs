/*
 * Raises a synthetic Loaded routed event on a user control's visual grandparent and queues that
 * work for the UI thread through a WPF utility helper.
 */
namespace App.UiLoading
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using SolleNix.Utils.UI.Wpf;

    internal abstract class UiThreadLoader
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadOnUiThread(object control, object source)
        {
            // The cast runs on the calling thread, so an argument that isn't a UserControl throws
            // before anything is queued.
            UserControl userControl = (UserControl) control;
            DispatchToUiThread(new Action(delegate {
                // Walks up two visual-tree levels, and if either parent is null the event is
                // skipped without error.
                DependencyObject parent = VisualTreeHelper.GetParent(userControl);
                if (parent != null)
                {
                    FrameworkElement element = (FrameworkElement) VisualTreeHelper.GetParent(parent);
                    if (element != null)
                    {
                        RoutedEventArgs e = new RoutedEventArgs();
                        e.RoutedEvent = FrameworkElement.LoadedEvent;
                        // The caller's source object is set explicitly, so handlers see it as the
                        // event's Source.
                        e.Source = source;
                        element.RaiseEvent(e);
                    }
                }
            }), false, false, DispatcherPriority.Normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DispatchToUiThread(object action, bool flag1, bool flag2, DispatcherPriority priority)
        {
            // Casts back to Action and passes both flags and the priority unchanged to
            // WpfUtils.RunOnUiThread.
            WpfUtils.RunOnUiThread((Action) action, flag1, flag2, priority);
        }
    }
}
