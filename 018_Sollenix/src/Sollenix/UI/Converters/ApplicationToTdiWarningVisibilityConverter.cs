/*
 * Decides, for one row of a list, whether a warning is shown. It reads a nullable flag from the
 * first bound value and the row's ListViewItem from the last bound value, then takes the item's
 * Content as a FilteredApplicationUI. The result is Visible only when the flag is false and the
 * application is either of the Browser type or has "Edge" in its name. A missing flag, a missing
 * item or any other content gives Collapsed, and the conversion runs one way only.
 */
namespace Sollenix.UI.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Global.Model.Enums;
    using Model;

    /// <summary>
    /// Sets <see cref="Visibility"/> to visible for a browser or an Edge application when advanced UI is disabled.
    /// </summary>
    public class ApplicationToTdiWarningVisibilityConverter : IMultiValueConverter
    {
        #region Public methods

        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With a one-element array, FirstOrDefault and LastOrDefault read the same element, so
            // at least two bound values are expected.
            var isAdvancedUiEnabled = values.FirstOrDefault() as bool?;
            var listViewItem = values.LastOrDefault() as ListViewItem;

            if (isAdvancedUiEnabled == null)
            {
                return Visibility.Collapsed;
            }

            if (listViewItem == null)
            {
                return Visibility.Collapsed;
            }

            var application = listViewItem.Content as FilteredApplicationUI;

            if (application == null)
            {
                return Visibility.Collapsed;
            }

            // When the flag is true the warning stays hidden whatever the application is, so both
            // checks test it.
            if (application.ApplicationType == FilteredApplicationType.Browser && !isAdvancedUiEnabled.Value)
            {
                return Visibility.Visible;
            }

            // Contains is case-sensitive here, so "Microsoft Edge" matches but "edge browser" does
            // not.
            if (application.Name.Contains("Edge") && !isAdvancedUiEnabled.Value)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way, since converting back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
