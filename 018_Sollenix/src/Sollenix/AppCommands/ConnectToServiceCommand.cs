/*
 * Starts the Windows service behind ServiceController and connects to it, as an asynchronous
 * command. ConnectToService reads ServiceController.Instance again at every step and takes its
 * communication controller to check whether the service is installed and what state it is in. A
 * service that is not stopped is first disconnected and stopped; the service is then started and
 * connected. OnConnectionFailed shows a fault balloon and logs the object it is given.
 */
using System;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Lang;
using Sollenix.Command;
using Sollenix.Resources;
using Sollenix.UI;
using Sollenix.UI.Controllers;

namespace Sollenix.AppCommands
{
    public class ConnectToServiceCommand : AsyncDelegateCommand
    {
        private static object ConnectToService()
        {
            // When the service is not installed, nothing is started and the command yields null.
            if (!IsServiceInstalled(GetCommunicationController(GetServiceController())))
            {
                return null;
            }
            // Any state other than Stopped, including pending or paused states, leads to a
            // disconnect and stop first, so the start below begins from a stopped service; a zero
            // TimeSpan is passed to StopWindowsService.
            if (GetWindowsServiceStatus(GetCommunicationController(GetServiceController())) != System.ServiceProcess.ServiceControllerStatus.Stopped)
            {
                LogWarning("Service already running while connecting command", new object[0]);
                DisconnectService(GetServiceController());
                StopService(GetCommunicationController(GetServiceController()), true, default(TimeSpan));
            }
            // If the service is still Running after the stop attempt, the command ends here
            // without starting or connecting.
            if (GetWindowsServiceStatus(GetCommunicationController(GetServiceController())) == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                return null;
            }
            LogWarning(FeatureFlags.ResourceStrings.mwaSrS0oXQ(4158), new object[0]);
            StartService(GetCommunicationController(GetServiceController()), true, false, default(TimeSpan));
            ConnectService(GetServiceController());
            return null;
        }
        private static void OnConnectionFailed(object e)
        {
            ShowConnectionFaultBalloon();
            LogWarning(FeatureFlags.ResourceStrings.mwaSrS0oXQ(4264), new object[] { e });
        }
internal static object GetServiceController()
{
return ServiceController.Instance;
}
internal static object GetCommunicationController(object e)
{
return ((ServiceController)e).CommunicationController;
}
internal static bool IsServiceInstalled(object e)
{
return ((Sollenix.UI.Controllers.Interfaces.ICommunicationController)e).IsServiceExist;
}
internal static System.ServiceProcess.ServiceControllerStatus GetWindowsServiceStatus(object e)
{
return ((Sollenix.UI.Controllers.Interfaces.ICommunicationController)e).WindowsServiceStatus;
}
/// <summary>
/// The message must be a string and the arguments an object array, or the casts throw
/// InvalidCastException.
/// </summary>
internal static void LogWarning(object e, object o)
{
Logger.Warn((string)e, (object[])o);
}
internal static void DisconnectService(object e)
{
((ServiceController)e).Disconnect();
}
internal static void StopService(object e, bool o, TimeSpan s)
{
((Sollenix.UI.Controllers.Interfaces.ICommunicationController)e).StopWindowsService(o, s);
}
internal static void StartService(object e, bool o, bool s, TimeSpan x)
{
((Sollenix.UI.Controllers.Interfaces.ICommunicationController)e).RunWindowsService(o, s, x);
}
internal static void ConnectService(object e)
{
((ServiceController)e).Connect();
}
internal static void ShowConnectionFaultBalloon()
{
App.ShowConnectionFaultBaloon();
}
}
}
