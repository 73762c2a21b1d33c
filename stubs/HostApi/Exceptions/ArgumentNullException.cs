// Stand-in for the CAD host's exceptions: ArgumentNullException.
namespace Autodesk.Revit.Exceptions
{
    /// <summary>
    /// A fixed message is used when none is given; the three-argument constructor takes the
    /// parameter name before the message.
    /// </summary>
    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException(FunctionId id, string paramName) : base(id, "The argument is null.", paramName)
        {
        }

        public ArgumentNullException(FunctionId id, string paramName, string message) : base(id, message, paramName)
        {
        }

        public ArgumentNullException(string paramName) : this(new FunctionId(), paramName)
        {
        }
    }
}
