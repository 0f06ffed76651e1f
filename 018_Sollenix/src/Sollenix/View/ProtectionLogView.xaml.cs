/*
 * Code-behind for a protection log grid. A copy button puts the text of its bound item on the
 * clipboard, and a click inside a row's cells shows or hides that row's details.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollenix.Commons.Lang;
using System.Windows.Media;

namespace Sollenix.View
{
	public partial class ProtectionLogView : UserControl
	{
		/// <summary>
		/// ProtectionLogView constructor
		/// </summary>
		public ProtectionLogView()
		{
			InitializeComponent();
		}

        private void OnCopyButtonClick(object sender, RoutedEventArgs e)
        {
            // The text copied is the ToString of the button's data context.
            object obj = ((FrameworkElement)sender).DataContext;
            string text = obj.ToString();
            try
            {
                Clipboard.SetText(text);
            }
            catch
            {
                // If the first clipboard write throws, the handler waits 10 ms and tries once
                // more. A second failure is only logged at verbose level and not rethrown.
                Thread.Sleep(10);
                try
                {
                    Clipboard.SetText(text);
                }
                catch (Exception exception)
                {
                    Logger.Verbose(Strings.Get(20550), new object[]
                    		{
                    			exception
                    		});
                }
            }
        }

        private void OnRowPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dependencyObject = (DependencyObject)e.OriginalSource;
            bool flag = false;
            // Walks up the visual tree from the clicked element to the enclosing DataGridRow,
            // noting whether a DataGridCell lay on the way.
            while (dependencyObject != null && !(dependencyObject is DataGridRow))
            {
                dependencyObject = (DependencyObject)VisualTreeHelper.GetParent(dependencyObject);
                if (dependencyObject is DataGridCell)
                {
                    flag = true;
                }
            }
            // Clicks on the row header or the details area pass no cell, so they leave the details
            // as they are.
            if (dependencyObject is DataGridRow && flag)
            {
                DataGridRow dataGridRow = dependencyObject as DataGridRow;
                if (dataGridRow.DetailsVisibility == Visibility.Collapsed)
                {
                    dataGridRow.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    dataGridRow.DetailsVisibility = Visibility.Collapsed;
                }
            }
        }
	}
}
