/*
 * Runs on Revit's API context when the external event fires. It loads every queued .addin path
 * first and then every queued PackageContents.xml path, logging each failure to the journal, and
 * empties each queue.
 */
using Autodesk.Revit.UI;
namespace AutoLoader
{
    internal class FileWatcherEventHandler : IExternalEventHandler
    {
        static FileWatcherEventHandler instance;
        FileWatcherEventHandler() { }
        /// <summary>
        /// This single instance is the one AutoLoader passes to ExternalEvent.Create.
        /// </summary>
        public static FileWatcherEventHandler Instance { get { if (instance == null) { instance = new FileWatcherEventHandler();} return instance;} }
        public void Execute(UIApplication app)
        {
            lock (NewAddinPaths.s_instance)
            {
                foreach (string newPath in NewAddinPaths.s_instance)
                {
                    try
                    {
                        // A failure is caught per path, so one bad manifest does not stop the rest
                        // from loading.
                        app.LoadAddIn(newPath, true);
                    }
                    catch (System.Exception ex)
                    {
                        app.Application.WriteJournalComment("Can't load addin: " + newPath + "\n" + ex.Message, true);
                    }
                }
                // The clear happens inside the lock, so a watcher that adds a path during the loop
                // waits until after the clear. Its path is then kept and its Raise triggers
                // another run.
                NewAddinPaths.s_instance.Clear();
            }
            lock (NewPackageContentsPaths.s_instance)
            {
                foreach (string newPath in NewPackageContentsPaths.s_instance)
                {
                    try
                    {
                        app.LoadPackageContents(newPath, true);
                    }
                    catch (System.Exception ex)
                    {
                        app.Application.WriteJournalComment("Can't load package contents: " + newPath + "\n" + ex.Message, true);
                    }
                }
                NewPackageContentsPaths.s_instance.Clear();
            }
        }
        public string GetName()
        {
            return "AddinAutoloaderEventHandler";
        }
    }
}
