using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The link between the CAD document's elements and the steel model's objects: an element is linked to the
  /// object whose unique id its steel properties carry.
  /// </summary>
  public class RvtExtLink
  {
    private readonly Document m_doc;

    public RvtExtLink(Document doc)
    {
      m_doc = doc;
    }

    /// <summary>The id of the element linked to the steel object, or the invalid id.</summary>
    public ElementId GetRevitId(Guid uid)
    {
      if (m_doc == null || uid == Guid.Empty)
        return ElementId.InvalidElementId;
      Element linked = new FilteredElementCollector(m_doc).WhereElementIsNotElementType().ToElements()
        .FirstOrDefault(e => SteelElementProperties.GetSteelElementProperties(e)?.UniqueID == uid);
      return linked?.Id ?? ElementId.InvalidElementId;
    }

    /// <summary>The unique id of the steel object with the handle in the document's steel model, or the empty id.</summary>
    public Guid GetExtUniqueId(string handle) => SteelModelManager.Instance.GetASObject(m_doc, handle)?.GetUniqueId() ?? Guid.Empty;
  }
}
