// Stand-in for the CAD host's managed proxy layer: InvalidObjectExceptionProxy, a proxy used after its native object is gone.
namespace Autodesk.Revit.Proxy.Exceptions;

public class InvalidObjectExceptionProxy : InvalidOperationExceptionProxy
{
    public InvalidObjectExceptionProxy(FunctionIdProxy functionId, string message) : base(functionId, message)
    {
    }
}
