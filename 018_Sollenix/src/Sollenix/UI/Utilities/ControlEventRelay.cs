using Sollenix.Service.Models;
using Sollenix.Service.Models.Settings;
using Sollenix.UI.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.UI.Utilities
{
    internal static class ControlEventRelay
    {
        /// <summary>
        /// Raises the Loaded event on grand parent control
        /// 
        /// For example: we have Window which contains grid, and this grid contains controlToRaise,
        /// window < grid < controlToRaise, so this method raises the Loaded event on window control
        /// </summary>
        /// <param name="control">For example: controlToRaise</param>
        /// <param name="eventSender">control which Raises the existing event in parents</param>
        internal static void RaiseEventOnGrandParentControl(UserControl control, Object eventSender)
        {
            WpfUtils.RunOnUiThread(() =>
            {
                // Only the visual parent is read, so a control that is not yet in a visual tree
                // returns at the null check.
                DependencyObject parent = VisualTreeHelper.GetParent(control); //Grid

                if (parent == null)
                {
                    return;
                }

                // The cast throws if the grandparent is a visual that is not a FrameworkElement,
                // such as a bare ContainerVisual.
                FrameworkElement parentFrameWorkElement = (FrameworkElement)VisualTreeHelper.GetParent(parent); //Window

                if (parentFrameWorkElement == null)
                {
                    return;
                }

                // Source is set to eventSender, so handlers see the original sender rather than
                // the grandparent.
                RoutedEventArgs newArgs = new RoutedEventArgs
                {
                    RoutedEvent = FrameworkElement.LoadedEvent,
                    Source = eventSender
                };

                parentFrameWorkElement.RaiseEvent(newArgs);
            }, false, false, DispatcherPriority.Normal);
        }
    }
}
