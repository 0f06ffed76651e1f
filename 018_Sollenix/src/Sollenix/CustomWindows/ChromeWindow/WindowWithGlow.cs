/*
 * A WPF window base class that adds two brush dependency properties, GlowBrush (default null) and
 * NonActiveGlowBrush (default mid-grey). Each property wrapper reads and writes through GetValue
 * and SetValue, so both brushes can be styled or bound. When the window closes, it runs the base
 * close handling and then hides itself.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Sollenix.CustomWindows.ChromeWindow
{
    public class WindowWithGlow : Window
    {
        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register("GlowBrush",
                typeof(Brush), typeof(WindowWithGlow), new PropertyMetadata(null));

        /// <summary>
        /// This grey brush is created once in the metadata, and every instance that does not set
        /// its own brush shares it as the default.
        /// </summary>
        public static readonly DependencyProperty NonActiveGlowBrushProperty =
            DependencyProperty.Register("NonActiveGlowBrush",
                typeof(Brush), typeof(WindowWithGlow), new PropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(153, 153, 153))));

        public Brush GlowBrush
        {
            get { return (Brush)GetValue(GlowBrushProperty); }
            set { SetValue(GlowBrushProperty, value); }
        }

        public Brush NonActiveGlowBrush
        {
            get { return (Brush)GetValue(NonActiveGlowBrushProperty); }
            set { SetValue(NonActiveGlowBrushProperty, value); }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.Hide();
        }
    }
}
