// Stand-in for the CAD host's managed proxy layer: InvalidOperationExceptionProxy, an operation a proxy's object is not in a state for.
namespace Autodesk.Revit.Proxy.Exceptions;

public class InvalidOperationExceptionProxy : ApplicationExceptionProxy
{
    public InvalidOperationExceptionProxy(FunctionIdProxy functionId, string message) : base(functionId, message)
    {
    }
}
