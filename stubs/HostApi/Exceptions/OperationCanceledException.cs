// Stand-in for the CAD host's exceptions: OperationCanceledException, raised when the user cancels an interactive operation.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
