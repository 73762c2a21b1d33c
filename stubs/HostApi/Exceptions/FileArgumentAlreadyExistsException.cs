// Stand-in for the CAD host's exceptions: FileArgumentAlreadyExistsException, a file that should not exist yet.
namespace Autodesk.Revit.Exceptions
{
    public class FileArgumentAlreadyExistsException : ApplicationException
    {
        public FileArgumentAlreadyExistsException(FunctionId id, string message) : base(id, message)
        {
        }
    }
}
