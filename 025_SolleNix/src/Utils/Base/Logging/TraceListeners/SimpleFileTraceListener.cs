/*
 * Wraps the Visual Basic FileLogTraceListener to write log lines to a file whose name is the given
 * format filled with a sortable timestamp. The level sets the file size cap. When a write fails
 * with InvalidOperationException, the listener switches to a new timestamped name and writes once
 * more. The three-argument constructor also sends output to a custom folder and deletes older
 * files there.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SolleNix.Utils.Base.Files;
using Microsoft.VisualBasic.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;

namespace SolleNix.Utils.Base.Logging.TraceListeners;

public class SimpleFileTraceListener : ITraceListener
{
    private LogLevel m_Level;
    private const long MAX_TRACE_LOG_SIZE = 524288000; // 500 Mb
    private const long MAX_VERBOSE_LOG_SIZE = 314572800; // 300 Mb
    private const long DEFAULT_LOG_SIZE = 104857600; // 100 Mb

    private const string REVERSED_TIMESTAMP_FORMAT = "yyyy-MM-dd-HH_mm_ss.fff";

    private string m_BaseFileNameFormat;
    private readonly FileLogTraceListener m_Logger = new();

    /// <summary>
    /// Sets up new instance of SimpleFileTraceListener
    /// See https://msdn.microsoft.com/en-us/library/microsoft.visualbasic.logging.filelogtracelistener(v=vs.100).aspx
    /// </summary>
    public SimpleFileTraceListener()
    {
        // The inner listener's default base name gets "_{0}.log" appended, so the timestamp goes
        // after it.
        SetUpFileLogTraceListener(m_Logger.BaseFileName + "_{0}.log");
    }

    /// <summary>
    /// Sets up new instance of SimpleFileTraceListener
    /// See https://msdn.microsoft.com/en-us/library/microsoft.visualbasic.logging.filelogtracelistener(v=vs.100).aspx
    /// </summary>
    /// <param name="baseFileNameFormat">Name of log file.</param>
    /// <param name="location">Log files location.</param>
    /// <param name="storeDays">How many days logs would be keeped.</param>
    public SimpleFileTraceListener(string baseFileNameFormat, string location, int storeDays)
    {
        SetUpFileLogTraceListener(baseFileNameFormat);
        Level = LogLevel.Verbose;
        m_Logger.CustomLocation = location;
        m_Logger.AutoFlush = true;
        // Runs on every construction and covers every file in the folder, not only matching names;
        // with storeDays 3, a file last written 3.5 days ago is deleted.
        FileUtils.ClearFiles(location, storeDays);
    }

    /// <summary>
    /// Sets basic options for FileLogTraceListener instance.
    /// </summary>
    /// <param name="baseFileFormat"></param>
    private void SetUpFileLogTraceListener(string baseFileFormat)
    {
        m_BaseFileNameFormat = baseFileFormat;
        m_Logger.Append = true;
        // None keeps one file per base name instead of daily or weekly files, so new files come
        // only from the renaming in WriteLine.
        m_Logger.LogFileCreationSchedule = LogFileCreationScheduleOption.None;
        // Makes going over MaxFileSize throw, which WriteLine catches in order to start a new
        // file.
        m_Logger.DiskSpaceExhaustedBehavior = DiskSpaceExhaustedOption.ThrowException;
        m_Logger.BaseFileName = string.Format(m_BaseFileNameFormat, DateTime.Now.ToString(REVERSED_TIMESTAMP_FORMAT));
    }

    public void WriteLine(string message)
    {
        try
        {
            m_Logger.WriteLine(message);
        }
        catch (InvalidOperationException)
        {
            // A fresh timestamp gives a new file name, for example after the 300 MB verbose cap is
            // reached. The retry is not caught, so a second failure reaches Logger.
            m_Logger.BaseFileName = string.Format(m_BaseFileNameFormat, DateTime.Now.ToString(REVERSED_TIMESTAMP_FORMAT));
            m_Logger.WriteLine(message);
        }
    }

    public LogLevel Level
    {
        get => m_Level;
        set
        {
            m_Level = value;
            // Only Verbose (and Debug, which equals it) and Trace raise the cap; Off, Error,
            // Warning and Info use 100 MB.
            switch (m_Level)
            {
                case LogLevel.Verbose:
                    m_Logger.MaxFileSize = MAX_VERBOSE_LOG_SIZE;
                    break;
                case LogLevel.Trace:
                    m_Logger.MaxFileSize = MAX_TRACE_LOG_SIZE;
                    break;
                default:
                    m_Logger.MaxFileSize = DEFAULT_LOG_SIZE;
                    break;
            }
        }
    }

    public void Flush()
    {
        m_Logger.Flush();
    }
}
