/*
 * Turns a list of text/action pairs, attached to a TextBlock, into clickable inline content. When
 * the list attached property changes, its callback rebuilds the TextBlock's inlines from scratch:
 * each item becomes either plain nested text or a Button. The separate style property supplies the
 * look of those buttons.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using SolleNix.Utils.UI.Wpf;
using TextBlock = System.Windows.Controls.TextBlock;
using TextActionMap = Sollenix.ViewModel.TextActionMap;
using System.Runtime.CompilerServices;
using System;

namespace Sollenix.UI.Controls
{
    public class TextBlockHelper : DependencyObject
    {
        #region InlineLinkableItems

        /// <summary>
        /// The style is read only when the items change, so it must be set before the list;
        /// changing it later does not restyle buttons that already exist.
        /// </summary>
        public static readonly DependencyProperty InlineLinkableItemStyleProperty =
            DependencyProperty.RegisterAttached("InlineLinkableItemStyle", typeof(Style), typeof(TextBlockHelper),
                new PropertyMetadata(null));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetInlineLinkableItemStyle(DependencyObject element, Style value)
        {
            element.SetValue(InlineLinkableItemStyleProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Style GetInlineLinkableItemStyle(DependencyObject element)
        {
            return (Style)element.GetValue(InlineLinkableItemStyleProperty);
        }

        public static readonly DependencyProperty InlineLinkableItemsProperty =
            DependencyProperty.RegisterAttached("InlineLinkableItems", typeof(List<TextActionMap>), typeof(TextBlockHelper),
                new FrameworkPropertyMetadata(null, InlineLinkableItemsChanged));
        /// <summary>
        /// Runs on each new list value and forwards it to SetInlineLinkableItems, which does the
        /// rebuild.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InlineLinkableItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetInlineLinkableItems(d, (List<TextActionMap>)e.NewValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetInlineLinkableItems(DependencyObject obj, List<TextActionMap> value)
        {
            // The target must be a TextBlock, or this cast throws.
            var textBlock = (TextBlock)obj;
            var linkStyle = GetInlineLinkableItemStyle(textBlock);

            // Clearing first makes each call replace the old inlines instead of adding to them; a
            // null list leaves the TextBlock empty.
            textBlock.Inlines.Clear();

            if (value == null)
            {
                return;
            }

            foreach (var item in value)
            {
                // An item without an Action becomes plain text that copies the outer TextBlock's
                // style, with zero padding so it lines up with the buttons.
                if (item.Action == null)
                {
                    // non clickable inline
                    textBlock.Inlines.Add(new TextBlock { Text = item.Text, Style = textBlock.Style, Padding = new Thickness(0)});
                    continue;
                }

                // An item with an Action becomes a button with the link style, and clicking it
                // runs that Action as the button's command.
                textBlock.Inlines.Add(new Button { Style = linkStyle, Command = item.Action, Content = item.Text });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<TextActionMap> GetInlineLinkableItems(DependencyObject d)
        {
            return (List<TextActionMap>)d.GetValue(InlineLinkableItemsProperty);
        }


        #endregion
    }
}
