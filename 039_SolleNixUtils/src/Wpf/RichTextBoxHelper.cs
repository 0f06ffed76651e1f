/*
 * Declares two WPF attached properties that can be set on any DependencyObject: a Style for
 * linkable inline items, and a list of TextActionMap entries that pair text with an action. Only
 * the item list registers a change callback, so assigning the style by itself runs no handler.
 */
namespace SolleNix.Utils.Wpf
{
    #region Using

    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Documents;

    #endregion
    
    public class RichTextBoxHelper : DependencyObject
    {
        /// <summary>
        /// The default is null, and the metadata has no callback, so WPF only stores the value for
        /// each element.
        /// </summary>
        public static readonly DependencyProperty InlineLinkableItemStyleProperty = 
            DependencyProperty.RegisterAttached(
                "InlineLinkableItemStyle",
                typeof(Style),
                typeof(RichTextBoxHelper),
                new PropertyMetadata(null));

        /// <summary>
        /// A static Set/Get pair named after the registered property is what lets XAML use
        /// attached-property syntax for it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetInlineLinkableItemStyle(DependencyObject element, Style value)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Style GetInlineLinkableItemStyle(DependencyObject element)
        {
            return default(Style);
        }

        /// <summary>
        /// WPF calls OnInlineLinkableItemChanged only when a different list instance is assigned;
        /// adding to or removing from the same list raises no callback.
        /// </summary>
        public static readonly DependencyProperty InlineLinkableItemsProperty = 
            DependencyProperty.RegisterAttached(
                "InlineLinkableItems",
                typeof(List<TextActionMap>),
                typeof(RichTextBoxHelper),
                new FrameworkPropertyMetadata(
                    null,
                    new PropertyChangedCallback(
                        OnInlineLinkableItemChanged)));

        /// <summary>
        /// The sender is the element the list was set on, and e.OldValue and e.NewValue hold the
        /// previous and new lists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnInlineLinkableItemChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetInlineLinkableItems(DependencyObject obj, List<TextActionMap> value)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnInlineLinkableItemInvoked(object sender, object args)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<TextActionMap> GetInlineLinkableItems(DependencyObject d)
        {
            return default(List<TextActionMap>);
        }
    }
}
