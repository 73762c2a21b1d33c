// Stand-in for the CAD host's data-model API: ConnectorSet.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> m_items = new List<Connector>();
        public int Size => m_items.Count;
        public bool IsEmpty => m_items.Count == 0;
        public void Insert(Connector connector) => m_items.Add(connector);
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
