// Stand-in for the CAD host's exceptions: IOException, a file operation that failed.
namespace Autodesk.Revit.Exceptions
{
    public class IOException : ApplicationException
    {
        public IOException(FunctionId id, string message) : base(id, message)
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }
}
