// Stand-in for the CAD host's UI framework: ShortcutsHelper, which reloads the keyboard shortcuts' command list.
namespace UIFramework;

public static class ShortcutsHelper
{
    /// <summary>How many times the command list was reloaded.</summary>
    public static int ReloadCount { get; private set; }

    public static void ReloadCommands() => ReloadCount++;
}
