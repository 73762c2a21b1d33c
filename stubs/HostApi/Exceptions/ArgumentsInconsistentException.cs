// Stand-in for the CAD host's exceptions: ArgumentsInconsistentException, arguments that do not fit together.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(FunctionId id, string message) : base(id, message, (string)null)
        {
        }

        public ArgumentsInconsistentException(string message) : this(new FunctionId(), message)
        {
        }
    }
}
