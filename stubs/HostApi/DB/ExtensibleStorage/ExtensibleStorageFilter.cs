// Stand-in for the CAD host's extensible storage: ExtensibleStorageFilter, passes elements holding an entity of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class ExtensibleStorageFilter : ElementFilter
    {
        private readonly Guid m_schemaGuid;

        public ExtensibleStorageFilter(Guid schemaGuid) => m_schemaGuid = schemaGuid;

        public override bool PassesFilter(Element element) => element.GetEntitySchemaGuids().Contains(m_schemaGuid);
    }
}
