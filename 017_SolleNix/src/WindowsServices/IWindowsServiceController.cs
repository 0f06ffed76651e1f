/*
 * Declares a seam over a Windows service built on System.ServiceProcess status values. It exposes
 * a read-only ServiceControllerStatus, Refresh, and a WaitForStatus bounded by a TimeSpan. Start
 * and stop calls each take a service name, a tools executable path, arguments and a timeout.
 */
using System;
using System.ServiceProcess;

namespace WindowsServices
{
	internal interface IWindowsServiceController
	{
		ServiceControllerStatus Status { get; }

		void Refresh();

		/// <summary>
		/// The timeout bounds the wait; in System.ServiceProcess, reaching it without the requested
		/// status raises a timeout exception rather than returning.
		/// </summary>
		void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout);

		void StartWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout);

		void StopWindowsService(string serviceName, string pathToToolsExecutable, string args, TimeSpan timeout);
	}
}
