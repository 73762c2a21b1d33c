// Stand-in for the CAD host's data-model API: WorkerProgressNotifier, how a worker process tells the primary one it still makes progress.
namespace Autodesk.Revit.DB
{
    public static class WorkerProgressNotifier
    {
        private static int s_marks;

        /// <summary>The number of progress marks made so far.</summary>
        public static int ProgressMarks => System.Threading.Volatile.Read(ref s_marks);

        public static void MarkProgress() => System.Threading.Interlocked.Increment(ref s_marks);
    }
}
