/*
 * Attached properties that fill a RichTextBox from a list of TextActionMap items. Assigning a list
 * to InlineLinkableItems fires a change callback that replaces the box's content with a single
 * paragraph. In that paragraph, items without a command become plain text and items with a command
 * become Hyperlinks bound to that command and given the InlineLinkableItemStyle style. The style
 * is read only while the content is rebuilt, so it should be set before the items.
 */
namespace Sollenix.Burn.Commons
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    using Sollenix.Burn.ViewModels;

    /// <summary>
    /// Helps to fill the <see cref="RichTextBox"/> with runtime components.
    /// </summary>
    internal class RichTextBoxHelper : DependencyObject
    {
        /// <summary>Sets the property InlineLinkableItemStyle.</summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetInlineLinkableItemStyle(DependencyObject element, Style value)
        {
            element.SetValue(InlineLinkableItemStyleProperty, value);
        }

        /// <summary>Gets the property InlineLinkableItemStyle.</summary>
        /// <param name="element">The element.</param>
        /// <returns>
        /// Style value.
        /// </returns>
        public static Style GetInlineLinkableItemStyle(DependencyObject element)
        {
            return (Style)element.GetValue(InlineLinkableItemStyleProperty);
        }

        /// <summary>
        /// Runs on every new value of InlineLinkableItems and passes that list on to rebuild the
        /// document.
        /// </summary>
        private static void InlineLinkableItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetInlineLinkableItems(d, (List<TextActionMap>)e.NewValue);
        }

        internal static void SetInlineLinkableItems(DependencyObject obj, List<TextActionMap> value)
        {
            // A null list leaves the current content unchanged, so clearing the property does not
            // empty the box.
            if (value == null)
            {
                return;
            }

            // The cast throws if the property is attached to anything other than a RichTextBox.
            var richTextBox = (RichTextBox)obj;
            // Read once here, so a later style change only reaches the links when the items change
            // again.
            var linkStyle = GetInlineLinkableItemStyle(richTextBox);

            if (richTextBox.Document == null)
            {
                richTextBox.Document = new FlowDocument();
            }
            else
            {
                // The old blocks are removed, so each new list replaces the previous content
                // instead of adding to it.
                richTextBox.Document.Blocks.Clear();
            }

            var paragraph = new Paragraph();

            foreach (var map in value)
            {
                // An item without a command is added as plain text.
                if (map.Action == null)
                {
                    AddToInlineQuietly(paragraph.Inlines, map.Text);
                    continue;
                }

                var hyperlink = new Hyperlink
                {
                    Style = linkStyle,
                    Command = map.Action
                };

                // Empty text still gives an empty hyperlink, because the link is added whatever
                // its text.
                AddToInlineQuietly(hyperlink.Inlines, map.Text);
                paragraph.Inlines.Add(hyperlink);
            }

            richTextBox.Document.Blocks.Add(paragraph);
        }

        private static void AddToInlineQuietly(InlineCollection inlines, string text)
        {
            // Skips null or empty strings so that no empty text element is created.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            inlines.Add(text);
        }

        /// <summary>Gets the property InlineLinkableItems.</summary>
        /// <param name="d">The dependency object.</param>
        /// <returns>
        /// List of value.
        /// </returns>
        internal static List<TextActionMap> GetInlineLinkableItems(DependencyObject d)
        {
            return (List<TextActionMap>)d.GetValue(InlineLinkableItemsProperty);
        }

        /// <summary> Depends on maps.</summary>
        public static readonly DependencyProperty InlineLinkableItemStyleProperty =
            DependencyProperty.RegisterAttached(
            "InlineLinkableItemStyle",
            typeof(Style),
            typeof(RichTextBoxHelper),
            new PropertyMetadata((object)null));

        /// <summary> Contains maps.</summary>
        internal static readonly DependencyProperty InlineLinkableItemsProperty = DependencyProperty.RegisterAttached(
            "InlineLinkableItems",
            typeof(List<TextActionMap>),
            typeof(RichTextBoxHelper),
            new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(InlineLinkableItemsChanged)));
    }
}
