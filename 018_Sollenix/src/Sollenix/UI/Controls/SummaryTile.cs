/*
 * User control that turns changes of its IsKeyboardFocusWithin into two bubbling routed events:
 * KeyboardFocusWithin when focus enters the tile or its descendants, and KeyboardFocusWithout when
 * it leaves. A PropertyChangeNotifier created in the constructor watches that property. On each
 * change, RaiseEventsIfNeeded reads the current value and raises the matching event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Sollenix.Helpers;

namespace Sollenix.UI.Controls
{
    public class SummaryTile : UserControl
    {
        /// <summary>
        /// Bubble routing lets handlers on ancestor elements receive the event as well.
        /// </summary>
        public static readonly RoutedEvent KeyboardFocusWithinEvent = EventManager.RegisterRoutedEvent(
            "KeyboardFocusWithin", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SummaryTile));

        public static readonly RoutedEvent KeyboardFocusWithoutEvent = EventManager.RegisterRoutedEvent(
            "KeyboardFocusWithout", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SummaryTile));

        public event RoutedEventHandler KeyboardFocusWithin
        {
            add { AddHandler(KeyboardFocusWithinEvent, value); }
            remove { RemoveHandler(KeyboardFocusWithinEvent, value); }
        }

        public event RoutedEventHandler KeyboardFocusWithout
        {
            add { AddHandler(KeyboardFocusWithoutEvent, value); }
            remove { RemoveHandler(KeyboardFocusWithoutEvent, value); }
        }

        /// <summary>
        /// Watcher whose ValueChanged event is what drives both routed events.
        /// </summary>
        private readonly PropertyChangeNotifier m_Notifier;

        public SummaryTile() : base()
        {
            // The descriptor is used only to obtain the IsKeyboardFocusWithin dependency property
            // for the notifier.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(
                UIElement.IsKeyboardFocusWithinProperty, typeof(SummaryTile));

            m_Notifier = new PropertyChangeNotifier(this, dpd.DependencyProperty);
            m_Notifier.ValueChanged += new EventHandler((sender, e) => RaiseEventsIfNeeded());
        }

        private void RaiseEventsIfNeeded()
        {
            // The value is read after it has changed, so the event matches the new state; for
            // example, tabbing into a child TextBox makes it true and raises KeyboardFocusWithin.
            if (IsKeyboardFocusWithin)
                InvokeKeyboardFocusWithin();
            else
                InvokeKeyboardFocusWithout();
        }

        private void InvokeKeyboardFocusWithin()
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(KeyboardFocusWithinEvent);
            RaiseEvent(eventArgs);
        }

        private void InvokeKeyboardFocusWithout()
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(KeyboardFocusWithoutEvent);
            RaiseEvent(eventArgs);
        }
    }
}
