// Stand-in for the ribbon library: RibbonPropertyChangedEventArgs, the old and new value of a changed property.
using System;

namespace Autodesk.Windows;

public class RibbonPropertyChangedEventArgs : EventArgs
{
    public RibbonPropertyChangedEventArgs(object oldValue, object newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public object OldValue { get; }

    public object NewValue { get; }
}
