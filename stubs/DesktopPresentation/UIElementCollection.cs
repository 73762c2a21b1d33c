// Stand-in for the desktop presentation framework (runs where that framework is missing): UIElementCollection, a panel's children in order.
using System.Collections.Generic;

namespace System.Windows.Controls
{
    public class UIElementCollection
    {
        private readonly List<UIElement> m_items = new List<UIElement>();

        internal UIElementCollection()
        {
        }

        public int Count => m_items.Count;

        public int Add(UIElement element)
        {
            m_items.Add(element);
            return m_items.Count - 1;
        }

        public void Clear() => m_items.Clear();

        public void Remove(UIElement element) => m_items.Remove(element);
    }
}
