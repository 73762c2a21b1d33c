// Stand-in for the CAD host's data-model API: TemporaryGraphicsManager, a document's in-canvas controls by index.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class TemporaryGraphicsManager : APIObject
    {
        private static readonly ConditionalWeakTable<Document, TemporaryGraphicsManager> s_managers = new ConditionalWeakTable<Document, TemporaryGraphicsManager>();
        private readonly Dictionary<int, (InCanvasControlData Data, ElementId ViewId)> m_controls = new Dictionary<int, (InCanvasControlData, ElementId)>();
        private int m_next;

        public static TemporaryGraphicsManager GetTemporaryGraphicsManager(Document document) => s_managers.GetValue(document, _ => new TemporaryGraphicsManager());

        /// <summary>
        /// The owner view id is stored unchecked, unlike Revit, which throws when it does not name
        /// a view that can hold controls.
        /// </summary>
        public int AddControl(InCanvasControlData data, ElementId ownerViewId)
        {
            m_controls[m_next] = (data, ownerViewId);
            return m_next++;
        }

        public void UpdateControl(int index, InCanvasControlData data)
        {
            m_controls[index] = (data, Get(index).ViewId);
        }

        public void RemoveControl(int index)
        {
            Get(index);
            m_controls.Remove(index);
        }

        private (InCanvasControlData Data, ElementId ViewId) Get(int index) => m_controls.TryGetValue(index, out var control) ? control
            : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No control has this index.", "index");
    }
}
