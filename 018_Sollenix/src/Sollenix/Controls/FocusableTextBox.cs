/*
 * A TextBox that shows placeholder text in a separate brush while it is unfocused and holds no
 * other text. OnInitialized saves the foreground set by markup or style, then switches the box
 * into placeholder state. Gaining focus clears the placeholder and restores the saved brush.
 * Losing focus, or a text change while unfocused, puts the placeholder and its brush back when the
 * text is empty or equals the placeholder.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sollenix.Controls
{
    public class FocusableTextBox : TextBox
    {
        /// <summary>
        /// Set only in OnInitialized. OnGotFocus restores it, and skips the restore when it is
        /// null.
        /// </summary>
        private Brush nativeForeground;

        public static readonly DependencyProperty UnfocusedForegroundProperty;
        public static readonly DependencyProperty UnfocusedTextProperty;

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FocusableTextBox()
        {
            UnfocusedForegroundProperty = DependencyProperty.Register("UnfocusedForeground", typeof(Brush), typeof(FocusableTextBox),
                new FrameworkPropertyMetadata(Brushes.Gray, FrameworkPropertyMetadataOptions.AffectsRender));

            UnfocusedTextProperty = DependencyProperty.Register("UnfocusedText", typeof(string), typeof(FocusableTextBox),
                    new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

            // Makes WPF look up the default style keyed on FocusableTextBox rather than TextBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FocusableTextBox), new FrameworkPropertyMetadata(typeof(FocusableTextBox)));
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // This read must come before the next line, or the focused brush would be overwritten
            // and lost.
            nativeForeground = Foreground;
            Foreground = UnfocusedForeground;

            Text = UnfocusedText;
        }

        #endregion

        #region Public properties

        public Brush UnfocusedForeground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Brush) GetValue(UnfocusedForegroundProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(UnfocusedForegroundProperty, value); }
        }

        public string UnfocusedText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string) GetValue(UnfocusedTextProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(UnfocusedTextProperty, value); }
        }

        #endregion

        #region Event handlers

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // The text is cleared only when it equals a non-empty placeholder, so user text is
            // kept on refocus.
            if (!String.IsNullOrEmpty(UnfocusedText) && !String.IsNullOrEmpty(Text) && Text == UnfocusedText)
            {
                Text = String.Empty;
            }

            if (nativeForeground != null)
                Foreground = nativeForeground;
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            // Non-empty text that differs from the placeholder keeps the user's brush. Empty text,
            // or text typed identical to the placeholder, falls through and is treated as
            // placeholder.
            if (!String.IsNullOrEmpty(Text) && Text != UnfocusedText)
                return;

            Text = UnfocusedText;
            Foreground = UnfocusedForeground;
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // While focused, edits are left alone, so emptying the box does not reinsert the
            // placeholder under the caret.
            if (IsFocused) return;

            // Covers Text set from code while unfocused; for example, clearing it to empty
            // restores the placeholder.
            if (String.IsNullOrEmpty(Text) || Text == UnfocusedText)
            {
                Text = UnfocusedText;
                Foreground = UnfocusedForeground;
            }
        }

        #endregion

    }
}
