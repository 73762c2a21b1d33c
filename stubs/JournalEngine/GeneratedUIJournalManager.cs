// Stands in for the host's add-in journal engine: GeneratedUIJournalManager, hands the generated-UI lines of a played-back journal to their player.
using System;

namespace AddInJournalEngine
{
    public static class GeneratedUIJournalManager
    {
        /// <summary>The player of a generated-UI journal line (set by the dialog framework's automation client).</summary>
        public static Action<string> PlayEvent { get; set; }
    }
}
