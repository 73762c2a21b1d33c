// Stand-in for the ribbon library: RibbonPanel, a titled group of items on a tab.
namespace Autodesk.Windows;

public class RibbonPanel
{
    private int m_floatingOrientation;

    public RibbonPanelSource Source { get; set; }

    public bool IsVisible { get; set; } = true;

    /// <summary>What the host keeps with the panel.</summary>
    public object Tag { get; set; }

    public bool IsEnabled { get; set; } = true;

    public bool CanToggleOrientation { get; set; } = true;

    /// <summary>Kept as a number so that the panel itself loads where the desktop framework is missing.</summary>
    public System.Windows.Controls.Orientation FloatingOrientation
    {
        get => (System.Windows.Controls.Orientation)m_floatingOrientation;
        set => m_floatingOrientation = (int)value;
    }

    public override string ToString() => $"RibbonPanel {Source?.Id} \"{Source?.Title}\"";
}
