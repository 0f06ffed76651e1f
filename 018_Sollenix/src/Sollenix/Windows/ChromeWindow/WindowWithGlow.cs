/*
 * A Window subclass that adds two brush dependency properties for a window glow: GlowBrush with a
 * null default, and NonActiveGlowBrush defaulting to a gray RGB(153,153,153) solid brush.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Sollenix.Windows.ChromeWindow
{
    public class WindowWithGlow : Window
    {
        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register("GlowBrush", typeof (Brush), typeof (WindowWithGlow), new PropertyMetadata(default(Brush)));

        public Brush GlowBrush
        {
            get { return (Brush) GetValue(GlowBrushProperty); }
            set { SetValue(GlowBrushProperty, value); }
        }

        /// <summary>
        /// The default brush lives in the metadata, so one instance is shared by every
        /// WindowWithGlow that does not set its own.
        /// </summary>
        public static readonly DependencyProperty NonActiveGlowBrushProperty = DependencyProperty.Register(
            "NonActiveGlowBrush", typeof(Brush), typeof(WindowWithGlow), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(153, 153, 153))));

        public Brush NonActiveGlowBrush
        {
            get { return (Brush)GetValue(NonActiveGlowBrushProperty); }
            set { SetValue(NonActiveGlowBrushProperty, value); }
        }
    }
}
