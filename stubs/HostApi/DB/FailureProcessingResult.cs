// Stand-in for the CAD host's data-model API: FailureProcessingResult, what failure processing asks the transaction to do.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult
    {
        Continue,
        ProceedWithCommit,
        WaitForUserInput,
        ProceedWithRollBack
    }
}
