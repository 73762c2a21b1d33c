using System.Windows.Controls;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>The browser's check box (its own type, so the journal client records and replays its checks).</summary>
    public class JournalCheckBox : CheckBox
    {
    }
}
