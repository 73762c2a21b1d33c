// Stand-in for the CAD host's exceptions: CentralModelMissingException, a central model is missing.
namespace Autodesk.Revit.Exceptions
{
    public class CentralModelMissingException : CentralModelException
    {
        public CentralModelMissingException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
