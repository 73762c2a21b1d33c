// Stands in for the results manager's executor: the one manager instance bound to a document, running its actions in order.
using System;
using Autodesk.Revit.DB;

namespace ResultsManager
{
    public class Executor
    {
        public static Executor Instance { get; private set; }

        public static bool Created => Instance != null;

        public static string ActiveActionKey { get; private set; } = string.Empty;

        public Document Document { get; private set; }

        public Guid SelectedResults { get; private set; }

        public static void Create(Document document)
        {
            Instance = new Executor { Document = document };
        }

        public static void Update(Document document)
        {
            if (Instance != null)
                Instance.Document = document;
        }

        public static void Localize() { }

        public void Run(Guid selectedResults)
        {
            SelectedResults = selectedResults;
        }

        /// <summary>Runs an action under its key; a busy executor skips it when <paramref name="skipWhenBusy"/> is set.</summary>
        public void TotalEventsExecute(string actionKey, Action action, object state, bool skipWhenBusy)
        {
            if (skipWhenBusy && ActiveActionKey.Length > 0)
                return;
            string previous = ActiveActionKey;
            ActiveActionKey = actionKey;
            try { action(); }
            finally { ActiveActionKey = previous; }
        }
    }
}
