// Stands in for the host's add-in journal engine: GeneratedUIJournalManager, hands the generated-UI lines of a played-back journal to their player.
using System;
using System.Collections.Generic;

namespace AddInJournalEngine
{
    public static class GeneratedUIJournalManager
    {
        /// <summary>The player of a generated-UI journal line (set by the dialog framework's automation client).</summary>
        public static Action<string> PlayEvent { get; set; }

        /// <summary>The generated-UI lines of the journal being played back that no dialog has replayed yet, in order.</summary>
        public static Queue<string> PendingLines { get; } = new Queue<string>();
    }
}
