// Stand-in for the CAD host's exceptions: UnauthenticatedException, the user is not signed in.
namespace Autodesk.Revit.Exceptions
{
    public class UnauthenticatedException : ApplicationException
    {
        public UnauthenticatedException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
