/*
 * Disposable contract that lists installed applications, finds one by path and exposes a settable
 * system-user flag.
 */
using System;
using System.Collections.Generic;
using System.Management;
using SolleNix.Utils.Windows;
using SolleNix.Utils.Windows.Models;

namespace SolleNix.Utils.Service
{
    public interface IWindowsManagementService : IDisposable
    {
        List<IInstalledApplication> GetInstalledPrograms();
        IInstalledApplication GetInstalledProgram(string path);

        bool IsSystemUser { get; set; }
    }
}
