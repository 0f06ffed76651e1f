/*
 * Yields true only when the bound ListViewItem is the container at index 0 of its owning ListView;
 * any other value, or an item with no ListView owner, yields false.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sollenix.UI.Converters
{
    public class ListViewFirstRowToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListViewItem lvmi = value as ListViewItem;
            if (lvmi == null)
            {
                return false;
            }

            // The owner is found from the container itself, so the binding must supply the item
            // container, not the data item.
            ListView lv = ItemsControl.ItemsControlFromItemContainer(lvmi) as ListView;
            if (lv == null)
            {
                return false;
            }

            if (lv.ItemContainerGenerator.IndexFromContainer(lvmi) == 0)
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
