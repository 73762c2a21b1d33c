// Stand-in for the CAD host's data-model API: DirectShapeLibrary, a document's direct shape definitions by id.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class DirectShapeLibrary : APIObject
    {
        private static readonly ConditionalWeakTable<Document, DirectShapeLibrary> s_libraries = new ConditionalWeakTable<Document, DirectShapeLibrary>();
        private readonly Dictionary<string, ElementId> m_types = new Dictionary<string, ElementId>();

        public static DirectShapeLibrary GetDirectShapeLibrary(Document document) => s_libraries.GetValue(document, d => new DirectShapeLibrary());

        public ElementId FindDefinitionType(string id) => m_types.TryGetValue(id, out ElementId typeId) ? typeId : ElementId.InvalidElementId;

        public void AddDefinitionType(string id, ElementId typeId)
        {
            if (m_types.ContainsKey(id))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The definition exists already.", "id");
            m_types[id] = typeId;
        }
    }
}
