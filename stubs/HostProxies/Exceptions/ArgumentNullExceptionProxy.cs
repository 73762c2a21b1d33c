// Stand-in for the CAD host's managed proxy layer: ArgumentNullExceptionProxy, a null argument given to a proxy.
namespace Autodesk.Revit.Proxy.Exceptions;

public class ArgumentNullExceptionProxy : ArgumentExceptionProxy
{
    public ArgumentNullExceptionProxy(FunctionIdProxy functionId, string paramName)
        : this(functionId, paramName, "Value cannot be null.")
    {
    }

    public ArgumentNullExceptionProxy(FunctionIdProxy functionId, string paramName, string message)
        : base(functionId, message, paramName)
    {
    }
}
