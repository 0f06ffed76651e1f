/*
 * Shows a wait caption: setting WaitText runs a property-changed callback that copies the new
 * value into CaptionTextBlock. A one-way converter raises double widths to at least 20 and refuses
 * to convert back.
 */
namespace Sollenix.UI.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

public partial class WaitControl : UserControl
{
    public static readonly DependencyProperty WaitTextProperty = DependencyProperty.Register("WaitText", typeof(string), typeof(WaitControl), new PropertyMetadata(null, WaitTextCallback));

    public WaitControl()
    {
        this.InitializeComponent();
    }

    public string WaitText
    {
        get => (string)this.GetValue(WaitTextProperty);
        set => this.SetValue(WaitTextProperty, value);
    }


    private static void WaitTextCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
        WaitControl? waitControl = dependencyObject as WaitControl;

        if (waitControl == null)
        {
            return;
        }

        // A null value becomes an empty string, so setting WaitText to null clears the caption
        // instead of failing on ToString.
        waitControl.CaptionTextBlock.Text = dependencyPropertyChangedEventArgs.NewValue == null ? string.Empty : dependencyPropertyChangedEventArgs.NewValue.ToString();
    }
}

internal class WidthToMaxSideLengthConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo? culture)
    {
        if (value is double v)
        {
            // Values at or below 20 become 20, so 12 gives 20 and 35.5 stays 35.5; non-double
            // input returns null.
            return v <= 20 ? 20 : v;
        }

        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo? culture)
    {
        throw new NotSupportedException();
    }
}
