// Stand-in for the desktop framework's base library (runs where that framework is missing): DependencyObject, an object whose property values are kept by property.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject : DispatcherObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty dp, object value) => _values[dp] = value;

        public object GetValue(DependencyProperty dp) => _values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;
    }
}
