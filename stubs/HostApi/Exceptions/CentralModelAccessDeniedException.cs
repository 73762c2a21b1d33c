// Stand-in for the CAD host's exceptions: CentralModelAccessDeniedException, access to a central model is denied.
namespace Autodesk.Revit.Exceptions
{
    public class CentralModelAccessDeniedException : CentralModelException
    {
        public CentralModelAccessDeniedException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
