// Stand-in for the desktop framework's base library (runs where that framework is missing): DependencyPropertyChangedEventArgs, a property's old and new value.
namespace System.Windows
{
    public struct DependencyPropertyChangedEventArgs
    {
        public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
