// Stand-in for the CAD host's exceptions: InternalException.
namespace Autodesk.Revit.Exceptions
{
    public class InternalException : ApplicationException
    {
        public InternalException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
