// Stand-in for the desktop presentation framework (runs where that framework is missing): BindingMode, which way a binding carries values.
namespace System.Windows.Data
{
    public enum BindingMode
    {
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource,
        Default
    }
}
