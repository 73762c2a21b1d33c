// Stand-in for the CAD host's exceptions: ArgumentOutOfRangeException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentOutOfRangeException : ArgumentException
    {
        public ArgumentOutOfRangeException(FunctionId id, string paramName, string message = "The argument is out of range.") : base(id, message, paramName)
        {
        }
    }
}
