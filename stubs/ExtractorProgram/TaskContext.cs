// Stand-in for the model extractor program's libraries: TaskContext, what a task works on: the document, options, the views to derive and the channel to the coordinator.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.ExtractorUtility
{
    public class TaskContext
    {
        public TaskContext(Document document, ExtractorOptions options)
        {
            Document = document;
            Options = options;
        }

        public Document Document { get; }
        public ExtractorOptions Options { get; }
        public IPCClient IPCClient { get; } = new IPCClient();
        public ExtractionStatus ExtractionStatus { get; } = new ExtractionStatus();
        public IndexJson IndexJSON { get; } = new IndexJson();
        public ExtractionFolders Folders { get; } = new ExtractionFolders();
        public List<View2DInformation> ViewsInformation { get; } = new List<View2DInformation>();
        public List<string> Parts { get; } = new List<string>();

        public IEnumerable<View2DInformation> Get2DViews() => ViewsInformation.ToList();
    }
}
