// Stand-in for the CAD platform's editor API: a keyword prompt (message and space-separated keywords).
namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptKeywordOptions
    {
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            Keywords = (globalKeywords ?? "").Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public string Message { get; }
        public string[] Keywords { get; }
    }
}
