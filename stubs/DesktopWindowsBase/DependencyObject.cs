// Stand-in for the desktop framework's base library (runs where that framework is missing): DependencyObject, an object whose property values are kept by property.
// The values are kept beside the object, not in it, because the presentation stand-ins' elements do not derive from this class.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject : DispatcherObject
    {
        private static readonly ConditionalWeakTable<object, Dictionary<DependencyProperty, object>> s_values = new ConditionalWeakTable<object, Dictionary<DependencyProperty, object>>();

        public void SetValue(DependencyProperty dp, object value) => s_values.GetOrCreateValue(this)[dp] = value;

        public object GetValue(DependencyProperty dp) => s_values.TryGetValue(this, out var values) && values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;
    }
}
