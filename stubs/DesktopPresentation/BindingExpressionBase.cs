// Stand-in for the desktop presentation framework (runs where that framework is missing): BindingExpressionBase, a binding set on an element's property.
namespace System.Windows.Data
{
    public class BindingExpressionBase
    {
        internal BindingExpressionBase(BindingBase binding) => ParentBindingBase = binding;

        public BindingBase ParentBindingBase { get; }
    }
}
