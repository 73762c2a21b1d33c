using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The dimensions that measure steel elements: which elements they reference, and whether those keep matched tags.</summary>
  internal static class ReferenceUtils
  {
    internal enum ReferenceType
    {
      Start,
      End
    }

    /// <summary>Each dimension referencing a steel element (whether the steel element is its start or end reference), and those elements.</summary>
    internal static void GetAnnotatedSteelFabElemsFromDoc(Document doc, ref IDictionary<ElementId, int> dimsAndRefTypes, ref ISet<ElementId> steelAnnotatedElems, ref ISet<ElementId> elementsWithDimsToTransfer)
    {
      foreach (Dimension dim in new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Cast<Dimension>())
      {
        for (int i = 0; i < dim.References.Size; i++)
        {
          ElementId id = dim.References[i].ElementId;
          if (SteelElementProperties.GetSteelElementProperties(doc.GetElement(id)) == null)
            continue;
          dimsAndRefTypes[dim.Id] = (int)(i == 0 ? ReferenceType.Start : ReferenceType.End);
          steelAnnotatedElems.Add(id);
          elementsWithDimsToTransfer.Add(id);
        }
      }
    }

    /// <summary>True when every steel element the dimension references has matched tags (its references survive the regeneration).</summary>
    internal static bool UpdateGeomTagsFromReferences(Document doc, ElementId dimensionId, Dictionary<ElementId, BeamMatchedTags> matchedTags, bool isStart)
    {
      if (!(doc.GetElement(dimensionId) is Dimension dim))
        return false;
      for (int i = 0; i < dim.References.Size; i++)
      {
        ElementId id = dim.References[i].ElementId;
        if (SteelElementProperties.GetSteelElementProperties(doc.GetElement(id)) != null && !(matchedTags.TryGetValue(id, out BeamMatchedTags tags) && tags.HasData()))
          return false;
      }
      return true;
    }
  }
}
