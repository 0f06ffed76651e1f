/*
 * A help control whose Caption, Text and ToolTipContent are dependency properties, so XAML can
 * bind or style them, while the CLR properties below only forward to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.UserControls
{
    /// <summary>
    /// Interaction logic for HelpControl.xaml
    /// </summary>
    public partial class HelpControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; the
        /// name string must match the Caption wrapper for XAML bindings to resolve it.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(HelpControl));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HelpControl));

        /// <summary>
        /// Typed object so the tooltip can hold any content, not just text.
        /// </summary>
        public static readonly DependencyProperty ToolTipContentProperty =
            DependencyProperty.Register("ToolTipContent", typeof(object), typeof(HelpControl));

        public HelpControl()
        {
            InitializeComponent();
        }

        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }

            set
            {
                SetValue(CaptionProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        public object ToolTipContent
        {
            get
            {
                return (object)this.GetValue(ToolTipContentProperty);
            }

            set
            {
                this.SetValue(ToolTipContentProperty, value);
            }
        }
    }
}
