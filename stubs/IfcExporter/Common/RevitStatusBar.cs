// Stand-in for the IFC exporter library: RevitStatusBar, the progress text of the export (kept, not shown).
namespace Revit.IFC.Common.Utility
{
    public class RevitStatusBar
    {
        public static RevitStatusBar Create() => new RevitStatusBar();

        public string Text { get; private set; }

        public void Set(string format, params object[] args) => Text = args.Length == 0 ? format : string.Format(format ?? "", args);

        public void ForceSet(string text) => Text = text;
    }
}
