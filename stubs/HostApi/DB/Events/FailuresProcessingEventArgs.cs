// Stand-in for the CAD host's data-model API: FailuresProcessingEventArgs, raised when a transaction that posted failures commits.
namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : RevitEventArgs
    {
        private readonly FailuresAccessor m_accessor;
        private FailureProcessingResult m_result = FailureProcessingResult.Continue;

        public FailuresProcessingEventArgs(FailuresAccessor accessor) => m_accessor = accessor;

        public FailuresAccessor GetFailuresAccessor() => m_accessor;

        public FailureProcessingResult GetProcessingResult() => m_result;

        public void SetProcessingResult(FailureProcessingResult result) => m_result = result;
    }
}
