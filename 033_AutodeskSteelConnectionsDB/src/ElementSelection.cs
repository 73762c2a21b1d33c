using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The steel objects of a document's steel model (by a filter), and the document's elements that have them.</summary>
  internal static class ElementSelection
  {
    /// <summary>The ids of the steel model's objects the filter accepts; none when the document has no steel model.</summary>
    internal static ObjectId[] GetASElements(Document doc, ClassTypeFilter filter, bool readOnly)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      ObjectId[] ids = new ObjectId[0];
      if (att?.ASDoc != null)
        DatabaseManager.GetModelObjectIds(ref ids, filter, att.ASDoc.CurrentCADDatabase);
      return ids;
    }

    /// <summary>The objects a user of the document sees as steel elements (beams, plates, bolts, welds, joints ...).</summary>
    internal static ObjectId[] GetAllRelevantASElements(Document doc, bool bIncludeFeatures) =>
      GetASElements(doc, SteelDwgServices.GetFilterForRvtUserRelevantObjects(), true);

    /// <summary>Every object of the steel model.</summary>
    internal static IEnumerable<ObjectId> GetAllASElements(Document doc)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      return att?.ASDoc == null ? Enumerable.Empty<ObjectId>() : att.ASDoc.CurrentCADDatabase.Objects.Where(o => o.IsInDb).Select(o => o.GetObjectId()).ToList();
    }

    /// <summary>The number of the document's elements that are linked to steel objects.</summary>
    internal static int GetNumberOfRelevantRevitElements(Document doc, bool bIncludeConnections) =>
      new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
        .Count(e => SteelElementProperties.GetSteelElementProperties(e) != null && (bIncludeConnections || !(e is StructuralConnectionHandler)));

    /// <summary>True for a concrete element (made as an external element of the steel model, not a steel object).</summary>
    internal static bool IsConcreteObject(Element element) =>
      element is FamilyInstance fi ? fi.StructuralMaterialType == StructuralMaterialType.Concrete : element is Floor || element is Wall || element is WallFoundation;
  }
}
