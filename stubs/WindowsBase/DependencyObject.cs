// Stand-in for the desktop framework's base library (runs where that framework is missing): DependencyObject, an object whose property values are kept by property.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject : DispatcherObject
    {
        private Dictionary<DependencyProperty, object> m_values;

        public void SetValue(DependencyProperty dp, object value) => (m_values ??= new Dictionary<DependencyProperty, object>())[dp] = value;

        public object GetValue(DependencyProperty dp) => m_values != null && m_values.TryGetValue(dp, out var value) ? value : dp.DefaultValue;
    }
}
