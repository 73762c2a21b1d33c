// Stand-in for the add-in manifest library: WarningType, what went wrong reading or loading an add-in.
namespace Autodesk.RevitAddIns;

public enum WarningType
{
    WT_NoWarning,
    WT_UnknownWarning,
    WT_MissingManifestFile,
    WT_MissingAssemblyName,
    WT_MissingClassName,
    WT_MissingAssemblyWithinFolder,
    WT_AssemblyNotFound,
    WT_AssemblyLoadError,
    WT_InstantiationException,
    WT_ExceptionThrown,
    WT_DuplicateId,
    WT_ClassNotRegisteredForAPI,
    WT_BadCancelHandling,
    WT_UnsupportedAddIn,
    WT_PossibleTextEncodingError,
    InvalidGraphicsContext,
    InvalidDataModificationOutsideTransaction,
    TransactionStatus,
    InvalidDataModificationForEvaluation,
    PerformanceWarning,
    InvalidOperation,
    UnexpectedException,
    ExpectedOutputGenerationFailure,
    ExternalResourceOutOfSync,
    UnsafeMethodCall,
    DynamoBackgroundThreadCommandEnqueueing,
    ServiceProviderRequestWhenTerminating,
    ZeroLengthCall,
}
