// Stand-in for the CAD host's exceptions: FileNotFoundException, a file that is not there.
namespace Autodesk.Revit.Exceptions
{
    public class FileNotFoundException : ApplicationException
    {
        public FileNotFoundException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
