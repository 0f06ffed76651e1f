/*
 * Attached properties that fill a RichTextBox from a list of TextActionMap entries. Assigning the
 * items rebuilds the document as a single paragraph. Entries without an action become plain text,
 * and entries with one become a Hyperlink that carries the item style and the entry's command. The
 * style is read only when the items change, so it must already be set at that point.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Sollenix.ViewModel;

namespace Sollenix.UI.Controls
{
    internal class RichTextBoxHelper : DependencyObject
    {
        public static readonly DependencyProperty InlineLinkableItemStyleProperty =
            DependencyProperty.RegisterAttached("InlineLinkableItemStyle", typeof (Style), typeof (RichTextBoxHelper), new PropertyMetadata(null, null));

        public static void SetInlineLinkableItemStyle(DependencyObject element, Style value)
        {
            element.SetValue(InlineLinkableItemStyleProperty, value);
        }

        public static Style GetInlineLinkableItemStyle(DependencyObject element)
        {
            return (Style) element.GetValue(InlineLinkableItemStyleProperty);
        }

        internal static readonly DependencyProperty InlineLinkableItemsProperty =
            DependencyProperty.RegisterAttached("InlineLinkableItems", typeof(List<TextActionMap>), typeof(RichTextBoxHelper),
            new FrameworkPropertyMetadata(null, InlineLinkableItemsChanged));

        /// <summary>
        /// Runs on each change of the items value and rebuilds the document from the new list; the
        /// value itself is already stored by the property system.
        /// </summary>
        private static void InlineLinkableItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetInlineLinkableItems(d, (List<TextActionMap>)e.NewValue);
        }

        internal static void SetInlineLinkableItems(DependencyObject obj, List<TextActionMap> value)
        {
            // A null list leaves the current document as it is.
            if (value == null)
                return;

            // The cast throws InvalidCastException if the property is attached to anything other
            // than a RichTextBox.
            var richTextBox = (RichTextBox)obj;
            var linkableItemStyle = GetInlineLinkableItemStyle(richTextBox);

            if (richTextBox.Document == null)
            {
                richTextBox.Document = new FlowDocument();
            }
            else
            {
                // Clearing first makes each new list replace the content instead of appending to
                // it.
                richTextBox.Document.Blocks.Clear();
            }

            var paragraph = new Paragraph();

            foreach (var textActionMap in value)
            {
                // Example: ("See ", null) then ("details", cmd) yields the plain text "See "
                // followed by a hyperlink "details" that invokes cmd.
                if (textActionMap.Action == null)
                {
                    AddToInlineQuietly(paragraph.Inlines, textActionMap.Text);
                }
                else
                {
                    var hyperlink = new Hyperlink { Style = linkableItemStyle, Command = textActionMap.Action };
                    AddToInlineQuietly(hyperlink.Inlines, textActionMap.Text);

                    paragraph.Inlines.Add(hyperlink);
                }
            }
            richTextBox.Document.Blocks.Add(paragraph);
        }

        /// <summary>
        /// Null or empty text adds nothing, so an action entry without text still adds a hyperlink,
        /// just with no inlines.
        /// </summary>
        private static void AddToInlineQuietly(InlineCollection inlines, string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            inlines.Add(text);
        }

        internal static List<TextActionMap> GetInlineLinkableItems(DependencyObject d)
        {
            return (List<TextActionMap>)d.GetValue(InlineLinkableItemsProperty);
        }
    }
}
