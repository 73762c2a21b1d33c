using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.SteelConnectionsDB.Utils
{
  /// <summary>Fabrication data for a whole document.</summary>
  internal static class FabricationDataHelper
  {
    /// <summary>Makes the steel objects of the document's framing and columns that have none; the ids of those that could not be made.</summary>
    internal static IList<ElementId> AddFabricationData(Document doc)
    {
      var elements = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
        .Where(fi => (fi.StructuralType == StructuralType.Beam || fi.StructuralType == StructuralType.Column) && SteelElementProperties.GetSteelElementProperties(fi) == null)
        .Cast<Element>().ToList();
      return elements.Count == 0 ? new List<ElementId>() : Autodesk.SteelConnectionsDB.FabricationDataHelper.AddFabricationData(doc, elements);
    }
  }
}
