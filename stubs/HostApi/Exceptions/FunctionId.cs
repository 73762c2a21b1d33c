// Stand-in for the CAD host's exceptions: FunctionId, where in the host an exception was raised.
namespace Autodesk.Revit.Exceptions
{
    public class FunctionId
    {
        public FunctionId()
        {
        }

        public FunctionId(string file, int line, string function)
        {
            File = file;
            Line = line;
            Function = function;
        }

        public string File { get; }

        public int Line { get; }

        public string Function { get; }
    }
}
