// Stand-in for the CAD host's UI framework services: JournalService, which writes add-in comments to the session journal.
using System.Collections.Generic;

namespace UIFrameworkServices;

public static class JournalService
{
    /// <summary>The comments written so far, oldest first.</summary>
    public static IList<string> Comments { get; } = new List<string>();

    public static void outputComment(string comment) => Comments.Add(comment);

    /// <summary>The host stand-in never plays a journal back.</summary>
    public static bool filePlaying() => false;

    public static void reportError(string error) => Comments.Add(error);
}
