using System.Windows.Controls;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>The services' palette combo box (its own type, so the journal client records and replays its selections and palette exclusions).</summary>
    public class ServiceGroupComboBox : ComboBox
    {
    }
}
