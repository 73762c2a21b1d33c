// Stand-in for the model extractor program's libraries: ExtractionStatus, what other tasks of the extraction have finished.
using System.Threading.Tasks;

namespace Autodesk.ExtractorUtility
{
    public class ExtractionStatus
    {
        public TaskCompletionSource<bool> PropertyDBSource { get; } = new TaskCompletionSource<bool>();

        public Task<bool> PropertyDBReady => PropertyDBSource.Task;
    }
}
