/*
 * Shows a toast notification in a borderless, transparent, topmost window and places it beside the
 * system tray. The constructor and every public method re-queue themselves on the application
 * dispatcher when called from another thread, so all window work runs on the UI thread. ShowToast
 * refreshes the taskbar edge, builds the view with its view model and an optional style
 * dictionary, and shows the window off-screen. When the content has rendered, the window is moved
 * next to the tray point, scaled once by the cached screen DPI.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Sollenix.Commons.Windows;
using SolleNix.Utils.Windows;
using Sollenix.UI.Toast;

namespace ToastTrayHost
{
	internal class ToastWindowHost
	{
		private const int LogPixelsX = 88;

		/// <summary>
		/// GetSystemTaskBarPosition refreshes Edge before each show, and the position helpers read
		/// it to choose how the toast lines up with the tray point.
		/// </summary>
		private readonly AppBarInfo _appBarInfo = new AppBarInfo();

		/// <summary>
		/// NaN marks the scale as not yet measured; GetTrayLocation fills it on first use and
		/// reuses it after that.
		/// </summary>
		private double _dpi = double.NaN;

		private Window _window;

		public ToastWindowHost()
		{
			this.InitializeWindow();
		}

		private void InitializeWindow()
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(new Action(this.InitializeWindow), new object[0]);
				return;
			}
			// Starting at -1000,-1000 keeps the window off-screen until its rendered size is
			// known.
			Window window = new Window()
			{
				Topmost = true,
				WindowStartupLocation = WindowStartupLocation.Manual,
				Top = -1000d,
				Left = -1000d,
				WindowStyle = WindowStyle.None,
				SizeToContent = SizeToContent.WidthAndHeight,
				AllowsTransparency = true,
				ResizeMode = ResizeMode.NoResize,
				ShowInTaskbar = false,
				Focusable = false,
				ShowActivated = false,
				Background = Brushes.Transparent
			};
			this._window = window;
			this._window.ContentRendered += this.OnContentRendered;
		}

		public void ShowToast(ToastNotification toast, Action<ToastNotification> onClickCallback)
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(new Action<ToastNotification, Action<ToastNotification>>(this.ShowToast), DispatcherPriority.Normal, new object[] { toast, onClickCallback });
				return;
			}
			this._appBarInfo.GetSystemTaskBarPosition();
			ToastNotificationViewModel toastNotificationViewModel = new ToastNotificationViewModel(toast, onClickCallback);
			ToastNotificationView toastNotificationView = new ToastNotificationView()
			{
				DataContext = toastNotificationViewModel
			};
			// Toast types other than Warning and Alert get no extra dictionary and keep the view's
			// default styles.
			Uri uri = null;
			if (toast.Type == ToastNotificationType.Warning)
			{
				uri = new Uri("/Resources/Styles/Controls/Toast/ToastWarning.xaml", UriKind.RelativeOrAbsolute);
			}
			else if (toast.Type == ToastNotificationType.Alert)
			{
				uri = new Uri("/Resources/Styles/Controls/Toast/ToastAlert.xaml", UriKind.RelativeOrAbsolute);
			}
			if (uri != null)
			{
				ResourceDictionary resourceDictionary = new ResourceDictionary()
				{
					Source = uri
				};
				toastNotificationView.Resources.MergedDictionaries.Add(resourceDictionary);
			}
			this._window.Content = toastNotificationView;
			this._window.Show();
			if (toast.Audio != null)
			{
				toast.Audio.Play();
			}
		}

		public void InitializeToastWindow()
		{
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(new Action(this.InitializeToastWindow), new object[0]);
				return;
			}
			this._window.Close();
			this._window.ContentRendered += this.OnContentRendered;
		}

		private void OnContentRendered(object sender, EventArgs e)
		{
			// Placement waits for rendering because ActualWidth and ActualHeight stay zero until
			// the window has been laid out.
			this._window.Top = this.Top;
			this._window.Left = this.Left;
		}

		private double Left
		{
			get
			{
				return this.GetHorizontalPosition(this.GetTrayLocation().X, this._window.ActualWidth);
			}
		}

		private double Top
		{
			get
			{
				return this.GetVerticalPosition(this.GetTrayLocation().Y, this._window.ActualHeight);
			}
		}

		private System.Drawing.Point GetTrayLocation()
		{
			System.Drawing.Point trayPoint = TrayInfo.GetTrayLocation();
			if (double.IsNaN(this._dpi))
			{
				IntPtr hdc = WinApi.GetDC(IntPtr.Zero);
				int logPixels = WinApi.GetDeviceCaps(hdc, LogPixelsX);
				// The scale is logical pixels per inch divided by 96. For example, 144 gives 1.5,
				// so a tray X of 1920 becomes 1280.
				this._dpi = 0.010416666666666666 * logPixels;
				WinApi.ReleaseDC(IntPtr.Zero, hdc);
			}
			if (this._dpi == 1d)
			{
				return trayPoint;
			}
			System.Drawing.Point point = default(System.Drawing.Point);
			// Casting to int truncates, which drops any fractional unit.
			point.X = (int)(trayPoint.X / this._dpi);
			point.Y = (int)(trayPoint.Y / this._dpi);
			return point;
		}

		private double GetHorizontalPosition(int trayX, double width)
		{
			// With a left-edge taskbar, the toast's left side sits at the tray X. Otherwise its
			// right side ends there, so a tray X of 1280 and a width of 300 give 980.
			if (this._appBarInfo.Edge == AppBarInfo.ScreenEdge.Left)
			{
				return trayX;
			}
			return trayX - width;
		}

		private double GetVerticalPosition(int trayY, double height)
		{
			// With a top-edge taskbar, the toast hangs below the tray Y. Otherwise it sits above
			// it.
			if (this._appBarInfo.Edge == AppBarInfo.ScreenEdge.Top)
			{
				return trayY;
			}
			return trayY - height;
		}
	}
}
