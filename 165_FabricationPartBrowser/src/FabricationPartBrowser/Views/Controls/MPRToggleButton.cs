using System.Windows.Controls.Primitives;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>The browser's toggle button (its own type, so the journal client records and replays its clicks).</summary>
    public class MPRToggleButton : ToggleButton
    {
    }
}
