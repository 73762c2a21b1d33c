// Stand-in for the CAD platform's editor API: the answer to a prompt.
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptResult
    {
        public PromptResult(PromptStatus status, string stringResult)
        {
            Status = status;
            StringResult = stringResult;
        }

        public PromptStatus Status { get; }
        public string StringResult { get; }
    }
}
