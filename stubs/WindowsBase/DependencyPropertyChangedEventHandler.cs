// Stand-in for the desktop framework's base library (runs where that framework is missing): DependencyPropertyChangedEventHandler.
namespace System.Windows
{
    public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);
}
