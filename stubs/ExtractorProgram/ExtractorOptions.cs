// Stand-in for the model extractor program's libraries: ExtractorOptions, what an extraction produces and how its workers are split.
namespace Autodesk.ExtractorUtility
{
    public class ExtractorOptions
    {
        public bool pdf { get; set; }
        public bool propDb { get; set; }
        public int ProcessNum { get; set; } = 1;
        public int ClientType { get; set; }
        public string outdirRoot { get; set; } = "";
    }
}
