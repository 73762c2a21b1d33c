// Stand-in for the CAD platform's editor API: the answer to a selection prompt.
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptSelectionResult
    {
        public PromptSelectionResult(PromptStatus status)
        {
            Status = status;
        }

        public PromptStatus Status { get; }
    }
}
