// Stand-in for the CAD host's exceptions: ArgumentException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : ApplicationException
    {
        public ArgumentException(FunctionId id, string message, string paramName) : base(id, message) => ParamName = paramName;

        public string ParamName { get; }
    }
}
