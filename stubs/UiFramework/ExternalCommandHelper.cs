// Stand-in for the CAD host's UI framework services: ExternalCommandHelper, which hears of journal playback.
namespace UIFrameworkServices;

public static class ExternalCommandHelper
{
    /// <summary>The last journal string played back, or null.</summary>
    public static string LastJournalPlayback { get; private set; }

    public static void onJournalPlayback(string journal) => LastJournalPlayback = journal;
}
