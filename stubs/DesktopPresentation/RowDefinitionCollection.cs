// Stand-in for the desktop presentation framework (runs where that framework is missing): RowDefinitionCollection, a grid's rows in order.
using System.Collections.Generic;

namespace System.Windows.Controls
{
    public class RowDefinitionCollection
    {
        private readonly List<RowDefinition> m_items = new List<RowDefinition>();

        internal RowDefinitionCollection()
        {
        }

        public void Add(RowDefinition value) => m_items.Add(value);
    }
}
