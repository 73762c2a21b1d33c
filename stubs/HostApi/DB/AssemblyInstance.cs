// Stand-in for the CAD host's data-model API: AssemblyInstance, an assembly of model elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        public ICollection<ElementId> MemberIds { get; set; } = new List<ElementId>();

        public ICollection<ElementId> GetMemberIds() => new List<ElementId>(MemberIds);
    }
}
