// Stand-in for the CAD host's exceptions: FileAccessException, a file that cannot be read or written.
namespace Autodesk.Revit.Exceptions
{
    public class FileAccessException : ApplicationException
    {
        public FileAccessException(FunctionId id, string message) : base(id, message)
        {
        }

        public FileAccessException(string message) : base(message)
        {
        }
    }
}
