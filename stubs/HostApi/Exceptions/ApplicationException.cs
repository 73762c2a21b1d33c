// Stand-in for the CAD host's exceptions: ApplicationException, the base of the host's exceptions.
namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException(FunctionId id, string message) : base(message) => FunctionId = id;

        public ApplicationException(string message) : base(message) => FunctionId = new FunctionId();

        public ApplicationException(FunctionId id, string message, System.Exception innerException) : base(message, innerException) => FunctionId = id;

        public FunctionId FunctionId { get; }
    }
}
