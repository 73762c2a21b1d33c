// Stand-in for the CAD host's exceptions: RevitServerException, a model server fault.
namespace Autodesk.Revit.Exceptions
{
    public class RevitServerException : ApplicationException
    {
        public RevitServerException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
