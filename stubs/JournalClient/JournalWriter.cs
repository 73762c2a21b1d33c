// Stands in for the host's add-in journal client: JournalWriter, writes an add-in event to the journal and runs its action (here at once, in the caller's context).
using System;
using System.Collections.Generic;

namespace AddInJournalClient
{
    public static class JournalWriter
    {
        private static readonly List<string> s_entries = new List<string>();

        /// <summary>What was journaled in this session.</summary>
        public static IReadOnlyList<string> Entries => s_entries;

        public static void WriteAsyncEvent(string description, Action action, int timeout = 0)
        {
            lock (s_entries)
                s_entries.Add(description);
            action?.Invoke();
        }

        /// <summary>Journals an add-in's event (a line the journal engine plays back).</summary>
        public static void WriteAddInEvent(string record)
        {
            lock (s_entries)
                s_entries.Add(record);
        }

        public static void WriteComment(string comment)
        {
            lock (s_entries)
                s_entries.Add(comment);
        }

        public static void WriteError(string error)
        {
            lock (s_entries)
                s_entries.Add("Error: " + error);
        }
    }
}
