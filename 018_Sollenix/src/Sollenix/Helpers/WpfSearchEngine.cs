using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Sollenix.Helpers
{
    using System.Collections;

    /// <summary>
    /// Highlights matches by rebuilding the inlines of each TextBlock.
    /// </summary>
    public static class WpfSearchEngine
    {
        /// <summary>
        /// Accepts a visual tree and highlights the search phrase within its text blocks by painting the matches with the given brush
        /// </summary>
        /// <param name="visualTreeRoot">Root control to start finding items from</param>
        /// <param name="highlightBrush"></param>
        /// <param name="searchText">Search term</param>
        public static List<TextBlock> SearchText(DependencyObject visualTreeRoot, SolidColorBrush highlightBrush, string searchText)
        {
            var textBlocks = FindVisualChildrenByType<TextBlock>(visualTreeRoot);

            List<TextBlock> foundText = new List<TextBlock>();

            // Empty text clears highlighting in every block and returns an empty list.
            if (string.IsNullOrEmpty(searchText))
            {
                // CLEAR THEN EXIT ONCE THE END OF THE TEXTBOXES IS REACHED
                foreach (TextBlock block in textBlocks)
                {
                    ClearHighlight(block);
                }
            }
            else
            {
                foundText.AddRange(SearchText(highlightBrush, searchText, textBlocks));
            }

            return foundText;
        }

        /// <summary>
        /// Every element must be a TextBlock, or the cast in SearchTextInBlock throws. searchText
        /// must not be null, because Regex.Escape throws on null.
        /// </summary>
        public static List<TextBlock> SearchText(SolidColorBrush highlightBrush, string searchText, IEnumerable<FrameworkElement> frameworkElements)
        {
            List<TextBlock> foundText = new List<TextBlock>();

            // Escape makes punctuation match literally. The capture group makes Split keep the
            // matches, so "ad" in "Bad ads" gives "B", "ad", " ", "ad", "s".
            Regex searchTxtRegex = new Regex("(" + Regex.Escape(searchText) + ")", RegexOptions.IgnoreCase);

            foreach (FrameworkElement frameworkElement in frameworkElements)
            {
                bool found = SearchTextInBlock(frameworkElement, highlightBrush, searchTxtRegex);

                if (found)
                {
                    foundText.Add((TextBlock)frameworkElement);
                }
            }

            return foundText;
        }

        /// <summary>
        /// Lazy, depth-first walk. Descendants of a matching child are searched too; the parent
        /// itself is never yielded.
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenByType<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }

            // Get the total number of direct children in the visual tree
            int totalChildren = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < totalChildren; i++)
            {
                // Get the DependencyObject within the visual tree at position i
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Is this object of the requested type?
                if (child is T)
                {
                    // Return the child as type T
                    yield return (T)child;
                }

                foreach (var childOfChild in FindVisualChildrenByType<T>(child))
                {
                    yield return childOfChild;
                }
            }
        }

        /// <summary>
        /// Tag.ToString() must equal the pattern exactly (case-sensitive). Once an element matches,
        /// its descendants are not searched.
        /// </summary>
        public static IEnumerable<FrameworkElement> FindVisualChildrenByTag(DependencyObject parent, string searchTagPattern)
        {
            if (parent == null)
            {
                yield break;
            }

            // Get the total number of direct children in the visual tree
            int totalChildren = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < totalChildren; i++)
            {
                // need to return parent item
                bool searchChildren = false;
                
                // Get the DependencyObject within the visual tree at position i
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Does this object have a Tag property?
                FrameworkElement frameworkV = child as FrameworkElement;

                if (frameworkV != null)
                {
                    object tagValue = frameworkV.Tag;
                    if (tagValue != null && (tagValue.ToString() == searchTagPattern))
                    {
                        searchChildren = true;
                        yield return (FrameworkElement)child;
                    }
                }

                if (!searchChildren)
                {
                    foreach (var childOfChild in FindVisualChildrenByTag(child, searchTagPattern))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        static bool SearchTextInBlock(FrameworkElement frameworkElement,
            SolidColorBrush solidBrush, Regex searchTxtRegex)
        {
            TextBlock block = (TextBlock)frameworkElement;

            // Split must run before the inlines are cleared, since Text is built from them.
            string[] split = searchTxtRegex.Split(block.Text);

            bool found = false;

            // Remove all of the inlines, as they will be regenerated at the end of this
            block.Inlines.Clear();

            foreach (string textPart in split)
            {
                // Split yields empty strings when a match sits at the start, at the end, or next
                // to another match.
                if (string.IsNullOrEmpty(textPart))
                {
                    continue;
                }

                if (searchTxtRegex.Match(textPart).Success)
                {
                    Run highlightedTextPart = new Run(textPart)
                    {
                        Background = solidBrush
                    };

                    block.Inlines.Add(highlightedTextPart);

                    found = true;
                }
                else
                {
                    block.Inlines.Add(textPart);
                }
            }

            return found;
        }

        /// <summary>
        /// Clears any highlighting by resetting the text of a textblock
        /// </summary>
        /// <param name="textBlock"></param>
        public static void ClearHighlight(TextBlock textBlock)
        {
            // Assigning Text replaces all inlines with one plain run, which drops the highlight
            // runs.
            string xmlText = textBlock.Text;

            textBlock.Text = xmlText;
        }
    }
}
