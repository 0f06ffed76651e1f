/*
 * WPF value converter that turns a FilteredApplicationUI into its icon by passing the item's name
 * and application type to FilteredApplicationsHelper.GetAppIcon; it converts one way only.
 */
using Sollenix.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;
using Sollenix.UI.Model;

namespace Sollenix.UI.Converters
{
    public class BrowserNameToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var applicationName = value as FilteredApplicationUI;

            // A value of another type, a null item or an empty name yields null, so no icon is
            // requested.
            if (applicationName == null || string.IsNullOrEmpty(applicationName.Name))
            {
                return null;
            }

            return FilteredApplicationsHelper.GetAppIcon(applicationName.Name, applicationName.ApplicationType);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
