/*
 * Searches WPF visual trees for text, paints matches with a background brush, and shows or
 * collapses the tagged containers that hold them. Public entry points collect elements by their
 * Tag, or by type, through lazy depth-first visual-tree walks. Each TextBlock or RichTextBox found
 * is first cleared and then searched run by run. A TextBlock's text binding is kept in its Tag
 * while highlighted, so clearing can re-apply the binding.
 */
namespace Sollenix.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Contains helper methods for searching text within <see cref="FrameworkElement"/>
    /// </summary>
    public static class WpfSearchEngineHelper
    {
        /// <summary>
        /// Wraps a TextBlock's text binding so it can sit in the block's Tag and be recognised by
        /// type when the binding is restored.
        /// </summary>
        private class BindingHolder
        {
            public BindingHolder(BindingExpression expression)
            {
                BindingExpression = expression;
            }

            public BindingExpression BindingExpression { get; private set; }
        }

        /// <summary>
        /// Maps control types to their clearing routine; ClearFromHighlights looks entries up with
        /// IsAssignableFrom, so subclasses of these two types are cleared as well.
        /// </summary>
        private static readonly Dictionary<Type, Action<FrameworkElement>> CLEAR_HIGHLIGHT_MAP =
            new Dictionary<Type, Action<FrameworkElement>>()
            {
                { typeof(TextBlock), frameworkElement => ClearHighlight((TextBlock)frameworkElement) },
                { typeof(RichTextBox), frameworkElement => ClearHighlight((RichTextBox)frameworkElement) }
            };

        /// <summary>
        /// Clears by painting a transparent background over the whole range, which overrides any
        /// earlier highlight brush.
        /// </summary>
        private static void ClearHighlight(TextPointer start, TextPointer end)
        {
            var textRange = new TextRange(start, end);

            // Removes the highlighted background
            textRange.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Transparent));
        }

        private static void ClearHighlight(RichTextBox richTextBox)
        {
            ClearHighlight(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
        }

        private static void ClearHighlight(TextBlock textBlock)
        {
            // Re-applying the saved binding after clearing makes the block take its Text from the
            // bound source again.
            ClearHighlight(textBlock.ContentStart, textBlock.ContentEnd);
            RestoreBinding(textBlock);
        }

        private static void SaveBinding(TextBlock textBlock)
        {
            // A non-null Tag means a holder was already saved or the Tag holds other data; in both
            // cases nothing is saved, so a block with any prior Tag never gets its binding back.
            if (textBlock.Tag != null)
            {
                return;
            }

            var bindingExpression = textBlock.GetBindingExpression(TextBlock.TextProperty);
            // Only bindings whose ParentBinding has a path are kept; a block with no binding or a
            // pathless one is left untouched.
            if (bindingExpression != null &&
                bindingExpression.ParentBinding != null &&
                bindingExpression.ParentBinding.Path.Path != null)
            {
                textBlock.Tag = new BindingHolder(bindingExpression);
            }
        }

        private static void RestoreBinding(TextBlock textBlock)
        {
            var bindingHolder = textBlock.Tag as BindingHolder;
            if (bindingHolder == null)
            {
                return;
            }

            textBlock.SetBinding(TextBlock.TextProperty, bindingHolder.BindingExpression.ParentBinding);
        }

        /// <summary>
        /// Returns true when at least one match was highlighted; elements that are neither
        /// TextBlock nor RichTextBox, and RichTextBoxes without a Document, return false and are
        /// not touched.
        /// </summary>
        private static bool SearchTextInBlock(
            FrameworkElement frameworkElement,
            SolidColorBrush solidBrush,
            string searchTxt)
        {
            var textBlock = frameworkElement as TextBlock;

            TextRange textRange;

            if (textBlock == null)
            {
                var richTextBox = frameworkElement as RichTextBox;

                if (richTextBox == null || richTextBox.Document == null)
                {
                    return false;
                }

                // Old highlights are removed before searching, so only the matches for the current
                // text stay painted.
                ClearHighlight(richTextBox);

                textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
            }
            else
            {
                ClearHighlight(textBlock);
                textRange = new TextRange(textBlock.ContentStart, textBlock.ContentEnd);
                // The binding is saved after ClearHighlight, because that call has just re-applied
                // any binding already held in the Tag.
                SaveBinding(textBlock);
            }

            var isTextFound = false;

            var pointer = textRange.Start;

            // Walks every context position from the start of the content to the end, and inspects
            // only positions followed by text.
            while (pointer != null)
            {
                if (pointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    var textinrun = pointer.GetTextInRun(LogicalDirection.Forward);
                    // Matching ignores case under the invariant culture and finds only the first
                    // occurrence in the run text read from this position; for example, searching
                    // "bc" in "abcabc" yields index 1.
                    var index = textinrun.IndexOf(searchTxt, StringComparison.InvariantCultureIgnoreCase);

                    if (index >= 0)
                    {
                        // A null position ends the whole walk, and no further runs are searched.
                        var textpointer = pointer.GetPositionAtOffset(index);
                        if (textpointer == null)
                        {
                            break;
                        }

                        var nextPointer = textpointer.GetPositionAtOffset(searchTxt.Length, LogicalDirection.Forward);

                        var selection = new TextRange(textpointer, nextPointer);
                        // Setting the brush on the range from the match start to the match length
                        // paints only the matched characters.
                        selection.ApplyPropertyValue(TextElement.BackgroundProperty, solidBrush);
                        isTextFound = true;
                    }
                }

                // When no further context position exists the end of the content has been reached
                // and the loop stops.
                var prevContextPosition = pointer.GetNextContextPosition(LogicalDirection.Forward);
                if (prevContextPosition == null)
                {
                    break;
                }

                pointer = prevContextPosition;
            }

            return isTextFound;
        }

        /// <summary>
        /// Searches for the required text in tagged content controls and highlights it
        /// </summary>
        public static bool SearchInRegularContent(
            string searchText,
            SolidColorBrush highlightBrush,
            DependencyObject userControl,
            bool hideControls)
        {
            // Both tag groups are always searched, without short-circuiting, so the second group's
            // containers are shown, hidden or cleared even when the first group already found
            // text.
            var founded = SearchByTag(searchText, AssociationNames.REGULAR_SEARCH, highlightBrush, userControl, hideControls);

            if (SearchByTag(searchText, AssociationNames.REQUIRED_SEARCH, highlightBrush, userControl, hideControls))
            {
                founded = true;
            }

            return founded;
        }

        /// <summary>
        /// Searches for the required text in headers
        /// </summary>
        public static bool SearchInHeadContent(string searchText, SolidColorBrush highlightBrush, DependencyObject userControl)
        {
            // The header collection is lazy and is walked only by the clearing or search call
            // below.
            var headers = FindVisualChildrenByTag(userControl, AssociationNames.HEAD_SEARCH);

            // Empty or null text removes all header highlights and reports no match.
            if (string.IsNullOrEmpty(searchText))
            {
                ClearFromHighlights(headers);
                return false;
            }

            // Headers are passed directly to the block search, so only headers that are themselves
            // TextBlocks or RichTextBoxes can match.
            var visibleHeaders = SearchText(highlightBrush, searchText, headers);

            return visibleHeaders.Count > 0;
        }

        /// <summary>
        /// Returns all children with type <typeparamref name="T"/> from the visual tree of <paramref name="parent"/>
        /// </summary>
        /// <typeparam name="T">Required children type</typeparam>
        /// <param name="parent">Parent control</param>
        public static IEnumerable<T> FindVisualChildrenByType<T>(this DependencyObject parent) where T : DependencyObject
        {
            // A null parent yields nothing, which also ends the recursion.
            if (parent == null)
            {
                yield break;
            }

            int numberOfChildren = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < numberOfChildren; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    yield return (T)child;
                }

                // Recursion continues into children that matched, so nested elements of type T are
                // returned too, in depth-first pre-order.
                foreach (var foundedChild in FindVisualChildrenByType<T>(child))
                {
                    yield return foundedChild;
                }
            }
        }

        /// <summary>
        /// Returns children with required tag <paramref name="searchTagPattern"/>
        /// from the visual tree of <paramref name="parent"/>
        /// </summary>
        /// <param name="parent">Parent control</param>
        /// <param name="searchTagPattern">Required tag</param>
        public static IEnumerable<FrameworkElement> FindVisualChildrenByTag(DependencyObject parent, string searchTagPattern)
        {
            if (parent == null)
            {
                yield break;
            }

            int numberOfChildren = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < numberOfChildren; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                var isTagRequired = false;

                var frameworkElementChild = child as FrameworkElement;
                if (frameworkElementChild != null)
                {
                    var tag = frameworkElementChild.Tag;
                    // Tags are compared through ToString with exact, case-sensitive equality.
                    if (tag != null && tag.ToString() == searchTagPattern)
                    {
                        isTagRequired = true;
                        yield return (FrameworkElement)child;
                    }
                }

                // A matched element's subtree is not searched, so tagged elements nested inside a
                // matched one are not returned separately.
                if (isTagRequired)
                {
                    continue;
                }

                foreach (var foundedChild in FindVisualChildrenByTag(child, searchTagPattern))
                {
                    yield return foundedChild;
                }
            }
        }

        /// <summary>
        /// Hide given control
        /// </summary>
        /// <param name="dependencyObject">Dependency object</param>
        public static void HideControl(DependencyObject dependencyObject)
        {
            ((FrameworkElement)dependencyObject).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Show given control
        /// </summary>
        /// <param name="dependencyObject">Dependency object</param>
        public static void ShowControl(DependencyObject dependencyObject)
        {
            ((FrameworkElement)dependencyObject).Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns true when any container with the tag either matched or was shown because the
        /// search text was empty. For example, with three containers, text "x" found in one, and
        /// hideControls set, two containers are collapsed, one stays visible and the result is
        /// true.
        /// </summary>
        private static bool SearchByTag(
            string searchText,
            string tag,
            SolidColorBrush highlightBrush,
            DependencyObject userControl,
            bool hideControls)
        {
            var founded = false;
            var searchBoxes = FindVisualChildrenByTag(userControl, tag);
            foreach (var searchBox in searchBoxes)
            {
                var visibleResult = SearchText(searchBox, highlightBrush, searchText);
                // Empty search text takes the else branch, so every container is shown and counted
                // as found.
                if (!string.IsNullOrEmpty(searchText) && visibleResult.Count == 0)
                {
                    if (hideControls)
                    {
                        HideControl(searchBox);
                    }
                    else
                    {
                        // Without hiding, containers that have no match are still made visible.
                        ShowControl(searchBox);
                    }
                }
                else
                {
                    ShowControl(searchBox);
                    founded = true;
                }
            }

            return founded;
        }

        private static List<FrameworkElement> SearchText(
            DependencyObject visualTreeRoot,
            SolidColorBrush highlightBrush,
            string searchText)
        {
            // TextBlocks are listed before RichTextBoxes; the sequence is lazy and is walked when
            // it is cleared or searched below.
            var allTextBlocks = FindVisualChildrenByType<TextBlock>(visualTreeRoot)
                .Cast<FrameworkElement>()
                .Concat(FindVisualChildrenByType<RichTextBox>(visualTreeRoot));

            var visibleResults = new List<FrameworkElement>();

            // Empty text clears all highlights and returns an empty list rather than searching.
            if (string.IsNullOrEmpty(searchText))
            {
                ClearFromHighlights(allTextBlocks);
            }
            else
            {
                visibleResults.AddRange(SearchText(highlightBrush, searchText, allTextBlocks));
            }

            return visibleResults;
        }

        private static void ClearFromHighlights(IEnumerable<FrameworkElement> elementsToClear)
        {
            foreach (var frameworkElement in elementsToClear)
            {
                var type = frameworkElement.GetType();
                // Replaces the runtime type with the first map key it is assignable to, or null
                // when neither key fits; unrelated elements are skipped.
                type = CLEAR_HIGHLIGHT_MAP.Keys.FirstOrDefault(it => it.IsAssignableFrom(type));

                Action<FrameworkElement> clearHighlightAction;
                if (type != null && CLEAR_HIGHLIGHT_MAP.TryGetValue(type, out clearHighlightAction))
                {
                    clearHighlightAction(frameworkElement);
                }
            }
        }

        /// <summary>
        /// Keeps, in input order, only the elements in which SearchTextInBlock highlighted a match;
        /// every element is cleared first, even when it has no match.
        /// </summary>
        private static List<FrameworkElement> SearchText(
            SolidColorBrush highlightBrush,
            string searchText,
            IEnumerable<FrameworkElement> frameworkElements)
        {
            var foundedElements = new List<FrameworkElement>();

            foreach (var visibleResult in frameworkElements)
            {
                var isContainsText = SearchTextInBlock(visibleResult, highlightBrush, searchText);

                if (isContainsText)
                {
                    foundedElements.Add(visibleResult);
                }
            }

            return foundedElements;
        }
    }
}
