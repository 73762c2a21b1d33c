// Stand-in for the CAD host's exceptions: InvalidOperationException.
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(FunctionId id, string message) : base(id, message)
        {
        }

        public InvalidOperationException(string message) : this(new FunctionId(), message)
        {
        }
    }
}
