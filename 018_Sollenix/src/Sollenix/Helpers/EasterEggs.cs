using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Sollenix.Helpers
{
    /// <summary>
    /// Some easter eggs.
    /// </summary>
    public static class EasterEggs
    {
        //--------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Slightly rotates an element if user clicked this element triple time.
        /// </summary>
        /// <param name="sender">Element to rotate.</param>
        /// <param name="e">Click event args.</param>
        public static void TripleClickRotator(FrameworkElement sender, MouseButtonEventArgs e)
        {
            // If we clicked 3 times and sender is still avaliable - begin rotation!
            if (e.ClickCount == 3 && sender != null)
            {
                // ClickCount must equal 3 exactly, so a fourth rapid click does not start another
                // turn.
                var storyboard = new Storyboard();
                // With no From, the animation starts at the property's current value and reaches
                // 360 over one second.
                var animation = new DoubleAnimation
                {
                    Duration = new Duration(TimeSpan.FromSeconds(1)),
                    To = 360
                };

                sender.RenderTransform = new RotateTransform();
                // A centre origin of (0.5, 0.5) makes a render rotation turn around the element's
                // middle.
                sender.RenderTransformOrigin = new Point(0.5, 0.5);

                Storyboard.SetTarget(animation, sender);
                Storyboard.SetTargetProperty(animation, new PropertyPath("LayoutTransform.Angle"));
                storyboard.Children.Add(animation);
                // Removing the storyboard when it finishes releases the animated value, so the
                // property falls back to its base value.
                storyboard.Completed += (obj, args) => storyboard.Remove(sender);
                storyboard.Begin();
            }
        }
        //--------------------------------------------------------------------------------------------------------------
    }
}
