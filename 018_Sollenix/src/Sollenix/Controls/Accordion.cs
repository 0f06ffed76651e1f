/*
 * A StackPanel that makes its Expander children behave as an accordion, so that opening one
 * collapses the others. Once initialization finishes, it subscribes to the Expanded event of each
 * child that is an Expander at that moment. When any of them expands, the handler walks the
 * children again and closes every other Expander that is open.
 */
#region Using Directives
using System.Windows;
using System.Windows.Controls;
#endregion

namespace Sollenix.Controls
{
	/// <summary>
	/// Describes a Accordion custom control.
	/// </summary>
	public class Accordion : StackPanel
	{
		#region Constructors
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Accordion()
		{
			// Registers the type itself as the default style key, so a theme style keyed on
			// Accordion applies instead of the StackPanel one.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Accordion), new FrameworkPropertyMetadata(typeof(Accordion)));
		}
		#endregion
		#region Methods
		// Override Methods
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);
			// Runs after base initialization so that children declared in markup are already in
			// Children; only children present now get the Expanded handler.
			InitializeAccordion();
		}

		// Helper Methods
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected void InitializeAccordion()
		{
			foreach (UIElement child in Children)
			{
				if ((child as Expander) != null)
				{
					((Expander) child).Expanded += OnExpanderExpanded;
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void OnExpanderExpanded(object sender, RoutedEventArgs e)
		{
			Expander spawningExpander = sender as Expander;
			if (spawningExpander != null)
			{
				foreach (UIElement child in Children)
				{
					Expander expander = child as Expander;
					// Skips the sender so it stays open, and sets IsExpanded only on Expanders
					// that are open, leaving closed ones untouched.
					if (((expander != null) && (expander != spawningExpander)) && expander.IsExpanded)
					{
						expander.IsExpanded = false;
					}
				}
			}
		}
		#endregion
	}
}
