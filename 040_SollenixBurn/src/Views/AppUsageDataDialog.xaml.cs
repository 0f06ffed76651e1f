/*
 * Code-behind for the usage-data dialog. It creates its view model, closes when the view model
 * asks, and lets the user drag the window. On load it swaps the theme color dictionary into its
 * resources. The close subscription is removed again in OnClosed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Sollenix.Burn.ViewModels;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Burn.Views
{
    /// <summary>
    ///     Interaction logic for AppUsageDataDialog.xaml
    /// </summary>
    public partial class AppUsageDataDialog
    {
        /// <summary>
        /// Positions of the styles and button dictionaries among this window's merged dictionaries;
        /// reordering the XAML merges would make them point at the wrong dictionaries.
        /// </summary>
        private const int STYLES_XAML_INDEX = 5;
        private const int BUTTON_XAML_INDEX = 6;
        private readonly AppUsageDataDialogViewModel m_ViewModel;

        public AppUsageDataDialog()
        {
            InitializeComponent();

            m_ViewModel = new AppUsageDataDialogViewModel();
            m_ViewModel.CloseRequested += OnCloseRequested;
            DataContext = m_ViewModel;
        }

        private void OnCloseRequested()
        {
            Close();
        }
        
        private void AppUsageDataDialog_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMoveQuietly(e);
        }

        private void AppUsageDataDialog_OnMouseMove(object sender, MouseEventArgs e)
        {
            // Dragging a maximized window first restores it and pins it to the top of the screen,
            // then starts the drag.
            if (e.LeftButton != MouseButtonState.Pressed || WindowState != WindowState.Maximized)
            {
                return;
            }
            Top = 0;
            WindowState = WindowState.Normal;
            DragMoveQuietly(e);
        }
        
        private void DragMoveQuietly(MouseEventArgs e)
        {
            // DragMove needs the left button held down, so it is only called while that is true.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            DragMove();
        }

        protected override void OnClosed(EventArgs e)
        {
            if (m_ViewModel != null)
            {
                m_ViewModel.CloseRequested -= OnCloseRequested;
            }

            base.OnClosed(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each of these three dictionaries gets its first merged dictionary replaced with the
            // current theme colors.
            ResourceDictionary[] dicts =
            {
                Resources, Resources.MergedDictionaries[STYLES_XAML_INDEX], Resources.MergedDictionaries[BUTTON_XAML_INDEX]
            };
            
            foreach (var dict in dicts)
            {
                Misc.ThemeUtils.SetTheme(dict);
            }
        }
    }
}
