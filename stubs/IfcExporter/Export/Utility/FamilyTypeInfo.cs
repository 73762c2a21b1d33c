// Stand-in for the IFC exporter library: FamilyTypeInfo, what was exported for a family type (its style and materials).
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class FamilyTypeInfo
    {
        public IFCAnyHandle Style { get; set; }

        public HashSet<ElementId> MaterialIds { get; set; } = new HashSet<ElementId>();

        public bool IsValid() => Style != null && Style.HasValue;
    }
}
