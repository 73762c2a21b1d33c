// Stand-in for the CAD host's managed proxy layer: ArgumentExceptionProxy, a bad argument given to a proxy.
namespace Autodesk.Revit.Proxy.Exceptions;

public class ArgumentExceptionProxy : ApplicationExceptionProxy
{
    public ArgumentExceptionProxy(FunctionIdProxy functionId, string message, string paramName) : base(functionId, message)
    {
        ParamName = paramName;
    }

    public string ParamName { get; }
}
