// Stand-in for the ribbon library: RibbonButton, a push button.
namespace Autodesk.Windows;

public class RibbonButton : RibbonCommandItem
{
    private int m_orientation;

    /// <summary>Kept as a number so that buttons load where the desktop framework is missing.</summary>
    public System.Windows.Controls.Orientation Orientation
    {
        get => (System.Windows.Controls.Orientation)m_orientation;
        set => m_orientation = (int)value;
    }
}
