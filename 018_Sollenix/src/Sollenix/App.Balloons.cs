using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.UI.Toast;

namespace Sollenix
{
    /// <summary>
    /// The older screens' tray balloons, shown as toasts by the toast notification manager
    /// </summary>
    public partial class App
    {
        public static void ShowInfoBalloon(string title, string text)
        {
            ShowBalloon(ToastNotificationType.Info, title, text);
        }

        public static void ShowWarningBalloon(string title, string text)
        {
            ShowBalloon(ToastNotificationType.Warning, title, text);
        }

        /// <summary>
        /// Shows the error; the exception (null when there is none) goes to the log
        /// </summary>
        public static void ShowErrorBalloon(string title, string text, Exception exception)
        {
            Logger.Error("{0}: {1} {2}", title, text, exception);
            ShowBalloon(ToastNotificationType.Error, title, text);
        }

        /// <summary>
        /// Shows the last notification again (the tray's "last message" item)
        /// </summary>
        public static void ShowLastPopupMessage()
        {
            ShowLastBalloon();
        }

        private static void ShowBalloon(ToastNotificationType type, string title, string text)
        {
            IoC.Resolve<IToastNotificationManager>().Show(new ToastNotification { Type = type, Title = title, Text = text });
        }
    }
}
