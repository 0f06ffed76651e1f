// Stand-in for the WiX Burn BootstrapperCore event arguments (not rebuilt): the members the bootstrapper reads.
namespace Microsoft.Tools.WindowsInstallerXml.Bootstrapper
{
    using System;

    public class ResultEventArgs : EventArgs
    {
        public Result Result { get; set; }
    }

    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(int status) { Status = status; }
        public int Status { get; }
    }

    public class ResultStatusEventArgs : ResultEventArgs
    {
        public ResultStatusEventArgs(int status) { Status = status; }
        public int Status { get; }
    }

    public class DetectBeginEventArgs : ResultEventArgs
    {
        public DetectBeginEventArgs(bool installed, int packageCount) { Installed = installed; PackageCount = packageCount; }
        public bool Installed { get; }
        public int PackageCount { get; }
    }

    public class DetectCompleteEventArgs : StatusEventArgs
    {
        public DetectCompleteEventArgs(int status) : base(status) { }
    }

    public class DetectUpdateBeginEventArgs : ResultEventArgs
    {
        public DetectUpdateBeginEventArgs(string updateLocation) { UpdateLocation = updateLocation; }
        public string UpdateLocation { get; }
    }

    public class DetectPriorBundleEventArgs : ResultEventArgs
    {
        public DetectPriorBundleEventArgs(string bundleId) { BundleId = bundleId; }
        public string BundleId { get; }
    }

    public class DetectRelatedBundleEventArgs : ResultEventArgs
    {
        public DetectRelatedBundleEventArgs(string productCode, RelationType relationType, bool perMachine, Version version, RelatedOperation operation)
        {
            ProductCode = productCode; RelationType = relationType; PerMachine = perMachine; Version = version; Operation = operation;
        }
        public string ProductCode { get; }
        public RelationType RelationType { get; }
        public bool PerMachine { get; }
        public Version Version { get; }
        public RelatedOperation Operation { get; }
    }

    public class DetectPackageCompleteEventArgs : StatusEventArgs
    {
        public DetectPackageCompleteEventArgs(string packageId, int status, PackageState state) : base(status) { PackageId = packageId; State = state; }
        public string PackageId { get; }
        public PackageState State { get; }
    }

    public class DetectMsiFeatureEventArgs : ResultEventArgs
    {
        public DetectMsiFeatureEventArgs(string packageId, string featureId, FeatureState state) { PackageId = packageId; FeatureId = featureId; State = state; }
        public string PackageId { get; }
        public string FeatureId { get; }
        public FeatureState State { get; }
    }

    public class DetectRelatedMsiPackageEventArgs : ResultEventArgs
    {
        public DetectRelatedMsiPackageEventArgs(string packageId, string productCode, bool perMachine, Version version, RelatedOperation operation)
        {
            PackageId = packageId; ProductCode = productCode; PerMachine = perMachine; Version = version; Operation = operation;
        }
        public string PackageId { get; }
        public string ProductCode { get; }
        public bool PerMachine { get; }
        public Version Version { get; }
        public RelatedOperation Operation { get; }
    }

    public class DetectTargetMsiPackageEventArgs : ResultEventArgs
    {
        public DetectTargetMsiPackageEventArgs(string packageId, string productCode, PackageState state) { PackageId = packageId; ProductCode = productCode; State = state; }
        public string PackageId { get; }
        public string ProductCode { get; }
        public PackageState State { get; }
    }

    public class PlanRelatedBundleEventArgs : ResultEventArgs
    {
        public PlanRelatedBundleEventArgs(string bundleId, RequestState state) { BundleId = bundleId; State = state; }
        public string BundleId { get; }
        public RequestState State { get; set; }
    }

    public class PlanCompleteEventArgs : StatusEventArgs
    {
        public PlanCompleteEventArgs(int status) : base(status) { }
    }

    public class ApplyBeginEventArgs : ResultEventArgs
    {
    }

    public class ApplyCompleteEventArgs : ResultStatusEventArgs
    {
        public ApplyCompleteEventArgs(int status, ApplyRestart restart) : base(status) { Restart = restart; }
        public ApplyRestart Restart { get; }
    }

    public class ProgressEventArgs : ResultEventArgs
    {
        public ProgressEventArgs(int progressPercentage, int overallPercentage) { ProgressPercentage = progressPercentage; OverallPercentage = overallPercentage; }
        public int ProgressPercentage { get; }
        public int OverallPercentage { get; }
    }

    public class ErrorEventArgs : ResultEventArgs
    {
        public ErrorEventArgs(string packageId, int errorCode, ErrorType errorType, string errorMessage, int uiHint, string[] data)
        {
            PackageId = packageId; ErrorCode = errorCode; ErrorType = errorType; ErrorMessage = errorMessage; UIHint = uiHint; Data = data;
        }
        public string PackageId { get; }
        public int ErrorCode { get; }
        public ErrorType ErrorType { get; }
        public string ErrorMessage { get; }
        public int UIHint { get; }
        public string[] Data { get; }
    }

    public class RestartRequiredEventArgs : EventArgs
    {
        public RestartRequiredEventArgs(string packageId) { PackageId = packageId; Restart = true; }
        public string PackageId { get; }
        public bool Restart { get; set; }
    }

    public class ExecutePackageBeginEventArgs : ResultEventArgs
    {
        public ExecutePackageBeginEventArgs(string packageId, bool shouldExecute) { PackageId = packageId; ShouldExecute = shouldExecute; }
        public string PackageId { get; }
        public bool ShouldExecute { get; }
    }

    public class ExecutePackageCompleteEventArgs : ResultStatusEventArgs
    {
        public ExecutePackageCompleteEventArgs(string packageId, int status, ApplyRestart restart) : base(status) { PackageId = packageId; Restart = restart; }
        public string PackageId { get; }
        public ApplyRestart Restart { get; }
    }

    public class ExecuteProgressEventArgs : ResultEventArgs
    {
        public ExecuteProgressEventArgs(string packageId, int progressPercentage, int overallPercentage)
        {
            PackageId = packageId; ProgressPercentage = progressPercentage; OverallPercentage = overallPercentage;
        }
        public string PackageId { get; }
        public int ProgressPercentage { get; }
        public int OverallPercentage { get; }
    }

    public class ResolveSourceEventArgs : ResultEventArgs
    {
        public ResolveSourceEventArgs(string packageOrContainerId, string payloadId, string localSource, string downloadSource)
        {
            PackageOrContainerId = packageOrContainerId; PayloadId = payloadId; LocalSource = localSource; DownloadSource = downloadSource;
        }
        public string PackageOrContainerId { get; }
        public string PayloadId { get; }
        public string LocalSource { get; }
        public string DownloadSource { get; }
    }

    public class ShutdownEventArgs : ResultEventArgs
    {
    }
}
