/*
 * Lets XAML attach an ICommand to any Selector so that it runs on each selection change. Setting
 * the command hooks or unhooks the SelectionChanged handler. The handler reads the command and
 * optional parameter back from the same element each time the selection changes, and passes the
 * selected item when no parameter is set.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Sollenix.Behaviors
{
	public static class ItemSelectedBehavior
	{
		public static DependencyProperty ItemSelectedCommandProperty =
			DependencyProperty.RegisterAttached("ItemSelectedCommand", typeof (ICommand), typeof (ItemSelectedBehavior),
				new FrameworkPropertyMetadata(null, ItemSelectedBehavior.ItemSelectedCommandPropertyChangedCallback));

		public static DependencyProperty ItemSelectedCommandParameterProperty =
			DependencyProperty.RegisterAttached("ItemSelectedCommandParameter", typeof (object), typeof (ItemSelectedBehavior),
				new FrameworkPropertyMetadata(null));

		public static void SetItemSelectedCommand(DependencyObject target, ICommand value)
		{
			target.SetValue(ItemSelectedCommandProperty, value);
		}

		public static void SetItemSelectedCommandParameter(DependencyObject target, object value)
		{
			target.SetValue(ItemSelectedCommandParameterProperty, value);
		}

		private static void ItemSelectedCommandPropertyChangedCallback(object e, DependencyPropertyChangedEventArgs o)
		{
			var selector = e as Selector;

			if (selector == null)
				return;

			// Subscribes only on a null-to-value change and unsubscribes only on value-to-null, so
			// replacing one command with another keeps the single existing subscription.
			if ((o.OldValue != null) && (o.NewValue == null))
				selector.SelectionChanged -= ItemSelectedBehavior.SelectionChangedCallback;
			else if ((o.OldValue == null) && (o.NewValue != null))
				selector.SelectionChanged += ItemSelectedBehavior.SelectionChangedCallback;
		}

		private static void SelectionChangedCallback(object e, object o)
		{
			var selector = e as Selector;

			if (selector == null)
				return;

			var command = (ICommand)selector.GetValue(ItemSelectedCommandProperty);
			var commandParameter = selector.GetValue(ItemSelectedCommandParameterProperty);
			
			// A non-null parameter takes priority; otherwise SelectedItem is passed, which is null
			// when the selection was cleared.
			command.Execute(commandParameter ?? selector.SelectedItem);
		}
	}
}
