// Stand-in for the CAD host's exceptions: CentralModelException, a central model can't be reached or used.
namespace Autodesk.Revit.Exceptions
{
    public class CentralModelException : ApplicationException
    {
        public CentralModelException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
