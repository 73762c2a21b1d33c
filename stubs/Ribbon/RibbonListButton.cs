// Stand-in for the ribbon library: RibbonListButton, a button holding a list of items, one of them current.
using System;

namespace Autodesk.Windows;

public class RibbonListButton : RibbonButton
{
    private RibbonItem m_current;

    public RibbonItemCollection Items { get; } = new RibbonItemCollection();

    public event EventHandler<RibbonPropertyChangedEventArgs> CurrentChanged;

    /// <summary>The chosen item; setting it raises <see cref="CurrentChanged"/> with the old and new item.</summary>
    public RibbonItem Current
    {
        get => m_current;
        set
        {
            if (ReferenceEquals(m_current, value))
                return;
            RibbonItem old = m_current;
            m_current = value;
            OnPropertyChanged(nameof(Current));
            CurrentChanged?.Invoke(this, new RibbonPropertyChangedEventArgs(old, value));
        }
    }
}
