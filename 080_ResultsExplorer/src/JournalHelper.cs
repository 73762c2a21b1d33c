/*
 * Writes Results Explorer entries to the Revit journal, either as numbered async events or as
 * plain comments, each prefixed with the tool name.
 */
using System;
using AddInJournalClient;

namespace ResultsExplorer
{
    class JournalHelper
    {
        /// <summary>
        /// Starts at -1 and is incremented before formatting, so the first event is task 0 and the
        /// next is task 1.
        /// </summary>
        private static int _taskNum = -1;

        public static void JournalAsyncEvent(string eventStr, Action callback = null)
        {
            _taskNum++;
            string str = string.Format("Results Explorer: {0};  task = {1}", eventStr, _taskNum);
            // A missing callback is replaced with an empty action, so the writer always receives
            // one.
            if(callback == null)
                callback = () => { };
            JournalWriter.WriteAsyncEvent(str, callback);
        }

        public static void JournalComment(string comment)
        {
            string str = string.Format("Results Explorer: {0}", comment);
            JournalWriter.WriteComment(str);
        }
    }
}
