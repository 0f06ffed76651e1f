/*
 * Masks typed input in a TextBox while keeping the real characters in a private buffer, and shows
 * a placeholder when the box is unfocused and empty. User edits reach OnTextChangedUnlocked
 * through the TextChanged handler, which mirrors each TextChange into _password and replaces
 * on-screen characters with the mask char. The newest single typed character stays visible until
 * the next edit or the timer masks it. The _updating flag marks Text writes made by the control
 * itself. When BindPassword is true, a second handler copies the buffer into BoundPassword, and
 * UpdatingPassword stops that write from echoing back into Text.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Sollenix.Controls
{
    public class PasswordedBox : TextBox
    {
        public static readonly DependencyProperty BoundPasswordProperty;
        public static readonly DependencyProperty BindPasswordProperty;
        public static readonly DependencyProperty UpdatingPasswordProperty;
        public static readonly DependencyProperty UnfocusedForegroundProperty;
        public static readonly DependencyProperty UnfocusedTextProperty;
        private readonly object _lock = new object();
        /// <summary>
        /// True while the control rewrites Text itself, so OnTextChangedUnlocked skips those
        /// changes instead of treating mask characters as typed input.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Set on got focus and cleared on lost focus; while false, the TextChanged handler ignores
        /// edits, so placeholder text and masking never enter _password.
        /// </summary>
        private bool _focused;
        /// <summary>
        /// Holds the real password characters, kept the same length and order as Text while
        /// focused.
        /// </summary>
        private StringBuilder _password;
        private char _passwordChar = '•';
        private int _lastCharSecondsVisible = 2;
        private readonly DispatcherTimer _markLastCharAsVisibleTimer;
        /// <summary>
        /// Position of the character that may still be shown in plain; -1 means none is tracked.
        /// </summary>
        private int _lastUnmarkedCharIndex = -1;
        /// <summary>
        /// Foreground captured at initialization, restored on focus after the placeholder brush was
        /// shown.
        /// </summary>
        private Brush _focusedForeground;

        public PasswordedBox()
        {
            // The interval is read from LastCharSecondsVisible here, when its field still holds 2.
            _markLastCharAsVisibleTimer = new DispatcherTimer(new TimeSpan(0, 0, 0, LastCharSecondsVisible), DispatcherPriority.Background, OnMarkLastCharAsVisibleTimerElapsed, Dispatcher.CurrentDispatcher);
            _markLastCharAsVisibleTimer.Stop();
            TextChanged += OnTextChanged;
            _password = new StringBuilder();
            // A zero undo limit keeps undo from bringing back text states that bypass the buffer
            // mirroring.
            UndoLimit = 0;
        }

        /// <summary>
        /// Fires after the visible interval with no edit in between and masks every character,
        /// hiding the last typed one.
        /// </summary>
        private void OnMarkLastCharAsVisibleTimerElapsed(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }

            if (Text[Text.Length - 1] == _passwordChar && !Text.Contains(_passwordChar.ToString(CultureInfo.InvariantCulture)))
            {
                return;
            }

            // Setting Text resets the caret, so it is saved here and put back after masking.
            int caretIndex = CaretIndex;
            RefreshMask();
            Select(caretIndex, 0);
        }

        /// <summary>
        /// Replaces all of Text with the mask char at the same length; _updating makes the handler
        /// skip this write, so _password keeps the real characters.
        /// </summary>
        private void RefreshMask()
        {
            StringBuilder maskedPassword = new StringBuilder(Text.Length);
            for (int i = 0; i < Text.Length; ++i)
            {
                maskedPassword.Append(_passwordChar);
            }

            _updating = true;
            Text = maskedPassword.ToString();
            _updating = false;
        }

        private void OnTextChangedUnlocked(TextChangedEventArgs e)
        {
            foreach (TextChange textChange in e.Changes)
            {
                if (_updating)
                {
                    continue;
                }

                // Saved because the Text rewrites below move the caret.
                int caretIndex = CaretIndex;

                if (textChange.RemovedLength != 0 && _password.Length > 0)
                {
                    // The visible text and _password share indexes, so the removed range is cut
                    // from the buffer at the same offset.
                    _password.Remove(textChange.Offset, textChange.RemovedLength);

                    // A deletion wholly before the tracked visible character shifts it left;
                    // otherwise it may have been deleted, so tracking is dropped.
                    if (textChange.RemovedLength + textChange.Offset < _lastUnmarkedCharIndex)
                    {
                        _lastUnmarkedCharIndex -= textChange.RemovedLength;
                    }
                    else
                    {
                        _lastUnmarkedCharIndex = -1;
                    }
                }

                if (textChange.AddedLength != 0)
                {
                    // At this moment Text still holds the newly typed characters in plain, so they
                    // are copied into the buffer before masking.
                    _password.Insert(textChange.Offset, Text.Substring(textChange.Offset, textChange.AddedLength));

                    if (textChange.Offset < _lastUnmarkedCharIndex)
                    {
                        _lastUnmarkedCharIndex += textChange.AddedLength;
                    }
                }

                // A multi-character paste or deletion masks the whole text at once rather than
                // leaving anything visible.
                if (textChange.AddedLength > 1 || textChange.RemovedLength > 1)
                {
                    RefreshMask();
                    _lastUnmarkedCharIndex = -1;
                }
                else if (_lastUnmarkedCharIndex != -1
                    && !string.IsNullOrEmpty(Text)
                    && _lastUnmarkedCharIndex < Text.Length
                    && Text[_lastUnmarkedCharIndex] != _passwordChar)
                {
                    _updating = true;
                    Text = Text.Remove(_lastUnmarkedCharIndex, 1);
                    Text = Text.Insert(_lastUnmarkedCharIndex, _passwordChar.ToString(CultureInfo.InvariantCulture));
                    _updating = false;
                }

                Select(caretIndex, 0);
                // Records this change's offset as the plain character the next single edit or the
                // timer will mask.
                _lastUnmarkedCharIndex = textChange.Offset;
            }
        }

        public bool BindPassword
        {
            get
            {
                return (bool)this.GetValue(BindPasswordProperty);
            }
            set
            {
                this.SetValue(BindPasswordProperty, value);
            }
        }
        public string BoundPassword
        {
            get
            {
                return (string)this.GetValue(BoundPasswordProperty);
            }
            set
            {
                this.SetValue(BoundPasswordProperty, value);
            }
        }
        public bool UpdatingPassword
        {
            get
            {
                return (bool)GetValue(UpdatingPasswordProperty);
            }
            set
            {
                SetValue(UpdatingPasswordProperty, value);
            }
        }
        /// <summary>
        /// Stored in the field only; the timer interval is set from it once in the constructor.
        /// </summary>
        public int LastCharSecondsVisible
        {
            get
            {
                return _lastCharSecondsVisible;
            }
            set
            {
                _lastCharSecondsVisible = value;
            }
        }
        public char PasswordChar
        {
            get
            {
                return _passwordChar;
            }
            set
            {
                _passwordChar = value;
            }
        }
        public Brush UnfocusedForeground
        {
            get
            {
                return (Brush)GetValue(UnfocusedForegroundProperty);
            }
            set
            {
                SetValue(UnfocusedForegroundProperty, value);
            }
        }
        public string UnfocusedText
        {
            get
            {
                return (string)GetValue(UnfocusedTextProperty);
            }
            set
            {
                SetValue(UnfocusedTextProperty, value);
            }
        }

        /// <summary>
        /// Monitor locks are reentrant, so Text writes made inside the lock raise this handler
        /// again on the same thread without blocking.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            lock (_lock)
            {
                if (!_focused)
                {
                    return;
                }

                // Restarting the timer around each edit gives the newest character the full
                // visible interval.
                _markLastCharAsVisibleTimer.Stop();
                OnTextChangedUnlocked(e);
                _markLastCharAsVisibleTimer.Start();
            }
        }

        /// <summary>
        /// Applies a BoundPassword value from outside: the buffer is replaced and Text shows a mask
        /// of equal length, null counting as empty.
        /// </summary>
        private void OnBoundPasswordChanged(string password)
        {
            lock (_lock)
            {
                if (!BindPassword)
                {
                    return;
                }

                BoundPassword = password;
                // Detached while Text is rewritten so the new mask is not copied straight back
                // into BoundPassword.
                TextChanged -= OnPasswordTextChanged;

                // UpdatingPassword is true when the value came from OnPasswordTextChanged, where
                // Text already matches the buffer.
                if (!UpdatingPassword)
                {
                    _password.Clear();
                    _password.Append(password);

                    StringBuilder maskedPassword = new StringBuilder();
                    int length = password != null ? password.Length : 0;
                    for (int i = 0; i < length; i++)
                    {
                        maskedPassword.Append(_passwordChar);
                    }

                    Text = maskedPassword.ToString();
                }

                TextChanged += OnPasswordTextChanged;
            }
        }

        /// <summary>
        /// Runs from the property-changed callback, so BindPassword already holds the new value
        /// when it is read.
        /// </summary>
        private void OnBindPasswordChanged(bool bindPassword)
        {
            lock (_lock)
            {
                bool wasBound = BindPassword;
                BindPassword = bindPassword;

                // Removing before adding leaves one subscription when the flag is true.
                if (wasBound)
                {
                    TextChanged -= OnPasswordTextChanged;
                }

                if (BindPassword)
                {
                    TextChanged += OnPasswordTextChanged;
                }
            }
        }

        /// <summary>
        /// Shows the placeholder in the unfocused brush from the start; _focused is still false, so
        /// this Text write does not touch the buffer.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            lock (_lock)
            {
                base.OnInitialized(e);
                _focusedForeground = Foreground;
                Foreground = UnfocusedForeground;
                Text = UnfocusedText;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            lock (_lock)
            {
                base.OnGotFocus(e);

                // Only the placeholder text is cleared on focus; real masked text stays.
                if (!string.IsNullOrEmpty(UnfocusedText) && !string.IsNullOrEmpty(Text) && Text == UnfocusedText)
                {
                    Text = string.Empty;
                }

                if (_focusedForeground != null)
                {
                    Foreground = _focusedForeground;
                }

                _focused = true;
                _markLastCharAsVisibleTimer.Start();
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            lock (_lock)
            {
                // Cleared before RefreshMask so that the masking write is ignored by the
                // TextChanged handler.
                _focused = false;
                _markLastCharAsVisibleTimer.Stop();
                RefreshMask();
                base.OnLostFocus(e);

                // An empty box, or one showing only the placeholder, falls back to the placeholder
                // in the unfocused brush.
                if (string.IsNullOrEmpty(Text) || Text == UnfocusedText)
                {
                    Text = UnfocusedText;
                    Foreground = UnfocusedForeground;
                }
            }
        }

        /// <summary>
        /// base.OnTextChanged raises TextChanged, so the private handlers run inside this lock
        /// before the placeholder check.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            lock (_lock)
            {
                base.OnTextChanged(e);

                if (IsFocused)
                {
                    return;
                }

                // Keeps the placeholder shown when Text is cleared while the box has no focus.
                if (string.IsNullOrEmpty(Text) || Text == UnfocusedText)
                {
                    Text = UnfocusedText;
                    Foreground = UnfocusedForeground;
                }
            }
        }

        /// <summary>
        /// Subscribed after the constructor's handler, so it runs after _password has been updated
        /// for the same change.
        /// </summary>
        private void OnPasswordTextChanged(object sender, RoutedEventArgs e)
        {
            lock (_lock)
            {
                PasswordedBox passwordBox = sender as PasswordedBox;
                if (passwordBox == null)
                {
                    return;
                }

                // Marks the write as coming from the control, so OnBoundPasswordChanged leaves
                // Text alone.
                UpdatingPassword = true;
                BoundPassword = _password.ToString();
                UpdatingPassword = false;
            }
        }

        private static void OnBindPasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ApplyBindPassword(d, (bool)e.NewValue);
        }

        private static void ApplyBindPassword(object d, bool bindPassword)
        {
            PasswordedBox passwordBox = (PasswordedBox)d;
            passwordBox.OnBindPasswordChanged(bindPassword);
        }

        private static void OnBoundPasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ApplyBoundPassword(d, (string)e.NewValue);
        }

        private static void ApplyBoundPassword(object d, object password)
        {
            PasswordedBox passwordBox = (PasswordedBox)d;
            passwordBox.OnBoundPasswordChanged((string)password);
        }

        /// <summary>
        /// The three password properties are registered as attached, the two placeholder ones as
        /// plain properties; defaults are an empty password, binding off, a gray brush and a single
        /// mask character as placeholder.
        /// </summary>
        static PasswordedBox()
        {
            BoundPasswordProperty = DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordedBox), new PropertyMetadata(string.Empty, OnBoundPasswordPropertyChanged));
            BindPasswordProperty = DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordedBox), new PropertyMetadata(false, OnBindPasswordPropertyChanged));
            UpdatingPasswordProperty = DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordedBox), new PropertyMetadata(false));
            UnfocusedForegroundProperty = DependencyProperty.Register("UnfocusedForeground", typeof(Brush), typeof(PasswordedBox), new FrameworkPropertyMetadata(Brushes.Gray, FrameworkPropertyMetadataOptions.AffectsRender));
            UnfocusedTextProperty = DependencyProperty.Register("UnfocusedText", typeof(string), typeof(PasswordedBox), new FrameworkPropertyMetadata("•", FrameworkPropertyMetadataOptions.AffectsRender));
        }
    }
}
