/*
 * Attached properties that let any element in XAML carry a command and a command parameter, both
 * defaulting to null. The class only stores them. Code that reads GetCommand and
 * GetCommandParameter decides when the command runs.
 */
using System.Windows;
using System.Windows.Input;

namespace Sollenix.UI.Controls
{
    public class TileHelper : DependencyObject
    {

        /// <summary>
        /// The property is registered as ICommand, so the cast in GetCommand matches the stored
        /// type.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
       DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(TileHelper), new UIPropertyMetadata(null));

        public static ICommand GetCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, object value)
        {
            obj.SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The property is typed object, so any value can serve as the parameter.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(TileHelper), new UIPropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject d)
        {
            return d.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

 
    }
}
