// Stand-in for the desktop presentation framework (runs where that framework is missing): BindingOperations: the bindings set on elements, kept beside each element by property
// (the stand-in elements are not DependencyObjects, so a target is used only as a key).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public static class BindingOperations
    {
        private static readonly ConditionalWeakTable<object, Dictionary<DependencyProperty, BindingExpressionBase>> s_bindings = new ConditionalWeakTable<object, Dictionary<DependencyProperty, BindingExpressionBase>>();

        internal static BindingExpressionBase Bind(object target, DependencyProperty dp, BindingBase binding)
            => s_bindings.GetOrCreateValue(target)[dp] = new BindingExpressionBase(binding);

        public static void ClearBinding(DependencyObject target, DependencyProperty dp)
        {
            if (s_bindings.TryGetValue((object)target, out var bindings))
                bindings.Remove(dp);
        }
    }
}
