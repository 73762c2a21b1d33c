// Stand-in for the CAD host's exceptions: InapplicableDataException, data that does not apply to the object it is given to.
namespace Autodesk.Revit.Exceptions
{
    public class InapplicableDataException : ApplicationException
    {
        public InapplicableDataException(string message) : base(message)
        {
        }
    }
}
