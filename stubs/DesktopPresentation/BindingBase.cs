// Stand-in for the desktop presentation framework (runs where that framework is missing): BindingBase, the base of bindings.
namespace System.Windows.Data
{
    public abstract class BindingBase
    {
    }
}
