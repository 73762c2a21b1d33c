// Stand-in for the ribbon library: RibbonItem, the base of everything a ribbon panel holds.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Windows;

/// <summary>
/// A plain in-memory ribbon item. Images and tool tips are kept as the objects handed in
/// (<c>ImageSource</c>, strings or tool-tip data); nothing is drawn. Property changes raise
/// <see cref="PropertyChanged"/>.
/// </summary>
public class RibbonItem : INotifyPropertyChanged
{
    private string m_id;
    private string m_name;
    private string m_text;
    private bool m_isEnabled = true;
    private bool m_isVisible = true;
    private object m_toolTip;

    public event PropertyChangedEventHandler PropertyChanged;

    public string Id { get => m_id; set => Set(ref m_id, value); }

    public string Name { get => m_name; set => Set(ref m_name, value); }

    public string Text { get => m_text; set => Set(ref m_text, value); }

    public bool IsEnabled { get => m_isEnabled; set => Set(ref m_isEnabled, value); }

    public bool IsVisible { get => m_isVisible; set => Set(ref m_isVisible, value); }

    public object ToolTip { get => m_toolTip; set => Set(ref m_toolTip, value); }

    public System.Windows.Media.ImageSource Image { get; set; }

    public System.Windows.Media.ImageSource LargeImage { get; set; }

    public RibbonItemSize Size { get; set; }

    public bool ShowText { get; set; } = true;

    public bool ShowImage { get; set; } = true;

    public double Width { get; set; }

    public double MinWidth { get; set; }

    /// <summary>The group a list member is shown under.</summary>
    public string GroupName { get; set; }

    public override string ToString() => $"{GetType().Name} {Id ?? Name} \"{Text}\"";

    protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
    {
        if (Equals(field, value))
            return;
        field = value;
        OnPropertyChanged(name);
    }

    protected virtual void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}
