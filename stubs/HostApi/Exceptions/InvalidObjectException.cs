// Stand-in for the CAD host's exceptions: InvalidObjectException, an object that is no longer valid (or a service that can't be reached).
namespace Autodesk.Revit.Exceptions
{
    public class InvalidObjectException : InvalidOperationException
    {
        public InvalidObjectException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
