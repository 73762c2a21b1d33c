// Stand-in for the CAD host's exceptions: CentralModelContentionException, a central model another user is working in.
namespace Autodesk.Revit.Exceptions
{
    public class CentralModelContentionException : CentralModelException
    {
        public CentralModelContentionException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
