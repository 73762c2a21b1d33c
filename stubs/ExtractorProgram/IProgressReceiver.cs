// Stand-in for the model extractor program's libraries: IProgressReceiver, what is told a task's progress.
namespace Autodesk.ExtractorUtility.Progress
{
    public interface IProgressReceiver
    {
        void OnProgressChanged(double progress);
    }
}
