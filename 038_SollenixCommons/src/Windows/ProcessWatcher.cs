/*
 * Raises ProcesStopped when a watched process exits. StartWatch turns on the Process's exit events
 * and hooks Exited; StopWatch unhooks it and drops the process, so no further events arrive after
 * that.
 */
using System;
using System.Diagnostics;

namespace Sollenix.Commons.Windows
{
    public class ProcessWatcher
    {
        private readonly int m_WatchedId;
        private Process m_Process;
        public event Action ProcesStopped;

        
        public ProcessWatcher(int procassId)
        {
            m_WatchedId = procassId;
            m_Process = FindProcessById(m_WatchedId);
        }

        public ProcessWatcher(Process process)
        {
            m_Process = process;
        }

        public void StopWatch()
        {
            if (m_Process == null)
            {
                return;
            }
            m_Process.Exited -= OnProcesStopped;
            m_Process = null;
        }

        public void StartWatch()
        {
            m_Process.EnableRaisingEvents = true;
            m_Process.Exited += OnProcesStopped;
        }

        private void InvokeProcesStopped()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invoke.
            Action handler = ProcesStopped;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnProcesStopped(object sender, EventArgs e)
        {            
            InvokeProcesStopped();
        }

        public Process FindProcessById(int pid)
        {
            // Scanning all processes returns null for an unknown id instead of the exception that
            // Process.GetProcessById would throw.
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                if (processes[i].Id == pid)
                {
                    return processes[i];
                }
            }
            return null;
        }
    }
}
