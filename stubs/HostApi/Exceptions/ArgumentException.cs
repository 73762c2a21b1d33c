// Stand-in for the CAD host's exceptions: ArgumentException.
namespace Autodesk.Revit.Exceptions
{
    /// <summary>
    /// Host exception naming the bad argument; the inner-exception constructor leaves ParamName
    /// null.
    /// </summary>
    public class ArgumentException : ApplicationException
    {
        public ArgumentException(FunctionId id, string message, string paramName) : base(id, message) => ParamName = paramName;

        public ArgumentException(FunctionId id, string message, System.Exception innerException) : base(id, message, innerException)
        {
        }

        public ArgumentException(string message, string paramName) : this(new FunctionId(), message, paramName)
        {
        }

        public string ParamName { get; }
    }
}
