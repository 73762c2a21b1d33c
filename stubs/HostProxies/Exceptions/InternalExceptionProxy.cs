// Stand-in for the CAD host's managed proxy layer: InternalExceptionProxy, a fault inside the host.
namespace Autodesk.Revit.Proxy.Exceptions;

public class InternalExceptionProxy : ApplicationExceptionProxy
{
    public InternalExceptionProxy(FunctionIdProxy functionId, string message) : base(functionId, message)
    {
    }
}
