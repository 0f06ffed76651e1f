// Stand-in for the WiX Burn BootstrapperApplication base class (not rebuilt): the events the engine raises,
// and the host's part: Start gives the application its Engine and Command, calls Run as the engine does,
// then shuts it down and returns the exit code passed to Engine.Quit.
namespace Microsoft.Tools.WindowsInstallerXml.Bootstrapper
{
    using System;

    public abstract class BootstrapperApplication
    {
        public Engine Engine { get; private set; }

        public Command Command { get; private set; }

        public static int Start(BootstrapperApplication application, Engine engine, Command command)
        {
            application.Engine = engine;
            application.Command = command;
            engine.Application = application;
            application.Run();
            application.OnShutdown(new ShutdownEventArgs());
            return engine.ExitCode ?? 0;
        }

        protected abstract void Run();

        /// <summary>
        /// Raises nothing in this stub, unlike WiX, whose OnShutdown raises a Shutdown event that
        /// this stub does not declare.
        /// </summary>
        protected virtual void OnShutdown(ShutdownEventArgs args)
        {
        }

        /// <summary>
        /// DetectUpdateBegin, DetectPriorBundle, DetectMsiFeature, DetectRelatedMsiPackage,
        /// DetectTargetMsiPackage, PlanRelatedBundle and ResolveSource have no raiser here and so
        /// never fire, whereas the WiX engine can raise each of them.
        /// </summary>
        public event EventHandler<DetectBeginEventArgs> DetectBegin;
        public event EventHandler<DetectCompleteEventArgs> DetectComplete;
        public event EventHandler<DetectUpdateBeginEventArgs> DetectUpdateBegin;
        public event EventHandler<DetectPriorBundleEventArgs> DetectPriorBundle;
        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
        public event EventHandler<DetectMsiFeatureEventArgs> DetectMsiFeature;
        public event EventHandler<DetectRelatedMsiPackageEventArgs> DetectRelatedMsiPackage;
        public event EventHandler<DetectTargetMsiPackageEventArgs> DetectTargetMsiPackage;
        public event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle;
        public event EventHandler<PlanCompleteEventArgs> PlanComplete;
        public event EventHandler<ApplyBeginEventArgs> ApplyBegin;
        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
        public event EventHandler<ProgressEventArgs> Progress;
        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<RestartRequiredEventArgs> RestartRequired;
        public event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;
        public event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        public event EventHandler<ResolveSourceEventArgs> ResolveSource;

        /// <summary>
        /// Internal and not virtual in this stub, unlike WiX, where each of these raisers is
        /// protected virtual.
        /// </summary>
        internal void OnDetectBegin(DetectBeginEventArgs e) => DetectBegin?.Invoke(this, e);
        internal void OnDetectComplete(DetectCompleteEventArgs e) => DetectComplete?.Invoke(this, e);
        internal void OnDetectRelatedBundle(DetectRelatedBundleEventArgs e) => DetectRelatedBundle?.Invoke(this, e);
        internal void OnDetectPackageComplete(DetectPackageCompleteEventArgs e) => DetectPackageComplete?.Invoke(this, e);
        internal void OnPlanComplete(PlanCompleteEventArgs e) => PlanComplete?.Invoke(this, e);
        internal void OnApplyBegin(ApplyBeginEventArgs e) => ApplyBegin?.Invoke(this, e);
        internal void OnApplyComplete(ApplyCompleteEventArgs e) => ApplyComplete?.Invoke(this, e);
        internal void OnProgress(ProgressEventArgs e) => Progress?.Invoke(this, e);
        internal void OnError(ErrorEventArgs e) => Error?.Invoke(this, e);
        internal void OnRestartRequired(RestartRequiredEventArgs e) => RestartRequired?.Invoke(this, e);
        internal void OnExecutePackageBegin(ExecutePackageBeginEventArgs e) => ExecutePackageBegin?.Invoke(this, e);
        internal void OnExecutePackageComplete(ExecutePackageCompleteEventArgs e) => ExecutePackageComplete?.Invoke(this, e);
        internal void OnExecuteProgress(ExecuteProgressEventArgs e) => ExecuteProgress?.Invoke(this, e);
    }
}
