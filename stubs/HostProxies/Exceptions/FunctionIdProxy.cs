// Stand-in for the CAD host's managed proxy layer: FunctionIdProxy, where in the host a proxy exception was raised.
namespace Autodesk.Revit.Proxy.Exceptions;

public class FunctionIdProxy
{
    public FunctionIdProxy(string file, int line, string function)
    {
        File = file;
        Line = line;
        Function = function;
    }

    public string File { get; }

    public int Line { get; }

    public string Function { get; }

    public override string ToString() => $"{Function} ({File}:{Line})";
}
