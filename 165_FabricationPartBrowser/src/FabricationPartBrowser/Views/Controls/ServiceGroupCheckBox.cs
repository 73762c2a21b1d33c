using System.Windows.Controls;

namespace FabricationPartBrowser.Views.Controls
{
    /// <summary>The palette exclusion check box in a palette combo box item (its own type, so the journal client records its checks).</summary>
    public class ServiceGroupCheckBox : CheckBox
    {
    }
}
