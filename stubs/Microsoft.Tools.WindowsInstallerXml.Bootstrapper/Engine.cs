// Stand-in for the WiX Burn engine (not rebuilt): it holds the bundle variables and packages, and answers
// Detect, Plan and Apply by raising the callbacks the real engine raises, in the same order, on the
// bootstrapper application it hosts. Quit records the exit code the engine would return.
namespace Microsoft.Tools.WindowsInstallerXml.Bootstrapper
{
    using System;
    using System.Collections.Generic;

    public sealed class Engine
    {
        private readonly List<PackageInfo> m_Packages = new List<PackageInfo>();
        private LaunchAction m_PlannedAction;

        public Engine(Version bundleVersion)
        {
            StringVariables = new Variables<string>();
            VersionVariables = new Variables<Version>();
            VersionVariables["WixBundleVersion"] = bundleVersion;
            LogLines = new List<string>();
        }

        internal BootstrapperApplication Application { get; set; }

        public Variables<string> StringVariables { get; }

        public Variables<Version> VersionVariables { get; }

        /// <summary>Lines written to the engine log.</summary>
        public List<string> LogLines { get; }

        /// <summary>Related bundle already on the machine (detected by Detect), or null.</summary>
        public RelatedBundleInfo RelatedBundle { get; set; }

        /// <summary>Status the packages' execution ends with (0 success, else an error code or HRESULT).</summary>
        public int ApplyStatus { get; set; }

        public ApplyRestart ApplyRestart { get; set; }

        /// <summary>Error raised during apply (message), or null.</summary>
        public string ApplyErrorMessage { get; set; }

        public int? ExitCode { get; private set; }

        public LaunchAction PlannedAction => m_PlannedAction;

        public bool Applied { get; private set; }

        public IList<PackageInfo> Packages => m_Packages;

        public void Log(LogLevel level, string message)
        {
            // Kept in memory as "level: message" in this stub, unlike WiX, whose engine writes the
            // line to the bundle's log file.
            LogLines.Add(level + ": " + message);
        }

        /// <summary>
        /// Raises every callback on the calling thread before it returns, unlike the WiX engine,
        /// whose Detect, Plan and Apply only queue the request and raise the callbacks later on the
        /// engine's own thread.
        /// </summary>
        public void Detect()
        {
            var ba = Application;
            var installed = m_Packages.Exists(p => p.State == PackageState.Present);
            ba.OnDetectBegin(new DetectBeginEventArgs(installed, m_Packages.Count));
            if (RelatedBundle != null)
            {
                ba.OnDetectRelatedBundle(new DetectRelatedBundleEventArgs(RelatedBundle.ProductCode, RelationType.Upgrade,
                    true, RelatedBundle.Version, RelatedBundle.Operation));
            }

            foreach (var package in m_Packages)
            {
                ba.OnDetectPackageComplete(new DetectPackageCompleteEventArgs(package.Id, 0, package.State));
            }

            ba.OnDetectComplete(new DetectCompleteEventArgs(0));
        }

        /// <summary>
        /// Raises only PlanComplete with status 0 in this stub, unlike WiX, which raises PlanBegin
        /// and callbacks for each package and related bundle before PlanComplete.
        /// </summary>
        public void Plan(LaunchAction action)
        {
            m_PlannedAction = action;
            Application.OnPlanComplete(new PlanCompleteEventArgs(0));
        }

        public void Apply(IntPtr hwndParent)
        {
            var ba = Application;
            ba.OnApplyBegin(new ApplyBeginEventArgs());
            var status = 0;
            for (var i = 0; i < m_Packages.Count && status == 0; i++)
            {
                var package = m_Packages[i];
                var begin = new ExecutePackageBeginEventArgs(package.Id, true);
                ba.OnExecutePackageBegin(begin);
                if (begin.Result == Result.Cancel)
                {
                    status = ErrorInstallUserExit;
                    break;
                }

                foreach (var percent in new[] { 50, 100 })
                {
                    var overall = (i * 100 + percent) / m_Packages.Count;
                    var executeProgress = new ExecuteProgressEventArgs(package.Id, percent, overall);
                    ba.OnExecuteProgress(executeProgress);
                    var progress = new ProgressEventArgs(percent, overall);
                    ba.OnProgress(progress);
                    if (progress.Result == Result.Cancel || executeProgress.Result == Result.Cancel)
                    {
                        status = ErrorInstallUserExit;
                    }
                }

                if (status == 0 && ApplyErrorMessage != null)
                {
                    ba.OnError(new ErrorEventArgs(package.Id, ApplyStatus, ErrorType.WindowsInstaller, ApplyErrorMessage, 0, new string[0]));
                }

                if (status == 0)
                {
                    status = ApplyStatus;
                }

                var complete = new ExecutePackageCompleteEventArgs(package.Id, status, ApplyRestart);
                ba.OnExecutePackageComplete(complete);
                if (complete.Result == Result.Cancel && status == 0)
                {
                    status = ErrorInstallUserExit;
                }

                if (status == 0)
                {
                    package.State = m_PlannedAction == LaunchAction.Uninstall ? PackageState.Absent : PackageState.Present;
                }
            }

            if (ApplyRestart == ApplyRestart.RestartRequired)
            {
                ba.OnRestartRequired(new RestartRequiredEventArgs(m_Packages.Count > 0 ? m_Packages[0].Id : null));
            }

            Applied = true;
            ba.OnApplyComplete(new ApplyCompleteEventArgs(status, ApplyRestart));
        }

        public void SetLocalSource(string packageOrContainerId, string payloadId, string path)
        {
            // Only logs the path in this stub, unlike WiX, where the engine then takes that
            // payload or container from the given path.
            Log(LogLevel.Standard, "Local source of " + packageOrContainerId + "/" + payloadId + ": " + path);
        }

        /// <summary>
        /// Only records the code in this stub, unlike WiX, where Quit also tells the engine to shut
        /// down.
        /// </summary>
        public void Quit(int exitCode)
        {
            ExitCode = exitCode;
        }

        /// <summary>ERROR_INSTALL_USEREXIT, the status Burn ends a cancelled apply with.</summary>
        public const int ErrorInstallUserExit = 1602;
    }

    public sealed class PackageInfo
    {
        public PackageInfo(string id, PackageState state)
        {
            Id = id;
            State = state;
        }

        public string Id { get; }

        public PackageState State { get; set; }
    }

    public sealed class RelatedBundleInfo
    {
        public string ProductCode { get; set; }

        public Version Version { get; set; }

        public RelatedOperation Operation { get; set; }
    }

    public sealed class Variables<T>
    {
        private readonly Dictionary<string, T> m_Values = new Dictionary<string, T>();

        public T this[string name]
        {
            get
            {
                T value;
                if (!m_Values.TryGetValue(name, out value))
                {
                    throw new KeyNotFoundException("Burn variable " + name + " is not set.");
                }

                return value;
            }
            set { m_Values[name] = value; }
        }

        public bool Contains(string name) => m_Values.ContainsKey(name);
    }

    public sealed class Command
    {
        public Command(LaunchAction action, Display display = Display.Full)
        {
            Action = action;
            Display = display;
        }

        public LaunchAction Action { get; }
        public Display Display { get; }
        public string LayoutDirectory { get; set; }
        public bool Passthrough { get; set; }
        public RelationType Relation { get; set; }
        public Restart Restart { get; set; }
        public ResumeType Resume { get; set; }
        public IntPtr SplashScreen { get; set; }
    }

    public enum ResumeType { None, Invalid, Interrupted, RebootPending, Reboot, Suspend, Arp }
}
