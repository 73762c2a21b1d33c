// Stand-in for the CAD host's managed proxy layer: ApplicationExceptionProxy, the base of the exceptions the proxies throw.
using System;

namespace Autodesk.Revit.Proxy.Exceptions;

public class ApplicationExceptionProxy : Exception
{
    public ApplicationExceptionProxy(FunctionIdProxy functionId, string message) : base(message)
    {
        FunctionId = functionId;
    }

    public FunctionIdProxy FunctionId { get; }
}
