namespace Autodesk.LCASUIClient.Interop
{
    /// <summary>
    /// The page's window settings: its default size and its minimal size (strings, as the window binds them).
    /// </summary>
    public sealed class Settings1
    {
        public static Settings1 Default { get; } = new Settings1();

        public double LcasUiDefaultWidth { get; set; } = 1200;

        public double LcasUiDefaultHeight { get; set; } = 800;

        public string LcasUiMinimalWidth { get; set; } = "800";

        public string LcasUiMinimalHeight { get; set; } = "600";
    }
}
