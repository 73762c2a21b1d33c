// Stand-in for the model extractor program's libraries: Progress, a task's progress, passed on to its receiver.
namespace Autodesk.ExtractorUtility.Progress
{
    public class Progress
    {
        private readonly IProgressReceiver m_receiver;

        public Progress(IProgressReceiver receiver) => m_receiver = receiver;

        public void Set(double progress) => m_receiver.OnProgressChanged(progress);
    }
}
