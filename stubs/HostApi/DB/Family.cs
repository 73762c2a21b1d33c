// Stand-in for the CAD host's data-model API: Family.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public Category FamilyCategory { get; set; }

        /// <summary>A family modelled in place in the project.</summary>
        public bool IsInPlace { get; set; }

        /// <summary>The family's types in its document.</summary>
        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.GetTypeId() == Id).Select(s => s.Id));
    }
}
