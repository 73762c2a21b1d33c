// Stand-in for the CAD platform's editor API: how a prompt ended.
namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        None = 5000,
        OK = 5100,
        Error = -5001,
        Cancel = -5002
    }
}
