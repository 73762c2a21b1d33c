// Stand-in for the CAD host's data-model API: StructuralConnectionHandler, the element of a structural connection.
namespace Autodesk.Revit.DB.Structure
{
    public class StructuralConnectionHandler : Element
    {

        /// <summary>True for a custom connection (one made from a saved template).</summary>
        public bool IsCustom() => (Document?.GetElement(GetTypeId()) as StructuralConnectionHandlerType)?.GetCustomConnectionTemplateDataSize() > 0;

        private readonly System.Collections.Generic.List<ElementId> m_connected = new System.Collections.Generic.List<ElementId>();
        private readonly System.Collections.Generic.List<Steel.ConnectionInputPoint> m_inputPoints = new System.Collections.Generic.List<Steel.ConnectionInputPoint>();

        /// <summary>Connects the elements (the first is the main one) with a connection of the type; needs an open transaction.</summary>
        public static StructuralConnectionHandler Create(Document document, System.Collections.Generic.IList<ElementId> ids, ElementId typeId)
        {
            var handler = new StructuralConnectionHandler();
            handler.m_connected.AddRange(ids);
            handler = document.CreateElement(handler);
            handler.ChangeTypeId(typeId);
            return handler;
        }

        /// <summary>The ids of the connected elements (a model file's connection).</summary>
        public System.Collections.Generic.List<long> ConnectedIds
        {
            get => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(m_connected, id => id.Value));
            set => SetConnectedElementIds(System.Linq.Enumerable.Select(value, v => new ElementId(v)));
        }

        /// <summary>The connected elements, the main one first.</summary>
        public System.Collections.Generic.IList<ElementId> GetConnectedElementIds() => new System.Collections.Generic.List<ElementId>(m_connected);

        /// <summary>Sets the connected elements (a model file's connection, or the user's edit).</summary>
        public void SetConnectedElementIds(System.Collections.Generic.IEnumerable<ElementId> ids)
        {
            m_connected.Clear();
            m_connected.AddRange(ids);
        }

        public System.Collections.Generic.IList<Steel.ConnectionInputPoint> GetInputPoints() => m_inputPoints;

        /// <summary>The connection's origin: its location point, else the middle of its connected elements' boxes.</summary>
        public XYZ GetOrigin()
        {
            if (Location is LocationPoint lp) return lp.Point;
            var boxes = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(m_connected, id => Document?.GetElement(id)?.get_BoundingBox(null)), b => b != null));
            if (boxes.Count == 0) return XYZ.Zero;
            XYZ sum = XYZ.Zero;
            foreach (var b in boxes) sum = sum + (b.Min + b.Max) * 0.5;
            return sum / boxes.Count;
        }

        /// <summary>True when the connection's type is a detailed (steel fabrication) one.</summary>
        public bool IsDetailed() => (Document?.GetElement(GetTypeId()) as StructuralConnectionHandlerType)?.IsDetailed() ?? false;

        /// <summary>Set when the user removed the connection's steel detailing on purpose.</summary>
        public bool IsDisconnectedIntentionally { get; set; }

        /// <summary>True when the connection's own parameters override its type's.</summary>
        public bool OverrideTypeParams { get; set; }
    }
}
