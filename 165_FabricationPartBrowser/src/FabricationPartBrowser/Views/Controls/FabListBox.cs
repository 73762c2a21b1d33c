using System.Windows.Controls;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>The browser's list box (its own type, so the journal client records and replays its selections).</summary>
    public class FabListBox : ListBox
    {
    }
}
