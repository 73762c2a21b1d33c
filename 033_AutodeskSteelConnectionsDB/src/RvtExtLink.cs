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

    /// <summary>The id of the element linked to the steel object with the handle, or the invalid id.</summary>
    public ElementId GetRevitId(string handle) => GetRevitId(GetExtUniqueId(handle));

    /// <summary>The unique id of the steel object linked to the element, or the empty id.</summary>
    public Guid GetExtUniqueId(ElementId id) => m_doc == null || id == null ? Guid.Empty : SteelElementProperties.GetSteelElementProperties(m_doc.GetElement(id))?.UniqueID ?? Guid.Empty;

    /// <summary>The handle of the steel object with the unique id, or null.</summary>
    public string GetExtHandle(Guid uid) => SteelModelManager.Instance.GetASObject(m_doc, uid)?.Handle;

    /// <summary>The handle of the steel object linked to the element, or null.</summary>
    public string GetExtHandle(ElementId id) => GetExtHandle(GetExtUniqueId(id));

    /// <summary>The uid to handle map of the linked steel database.</summary>
    public Autodesk.AdvanceSteel.ExternalDb.UidDictionary ExtUidDictionary => SteelModelManager.Instance.GetAttachments(m_doc)?.Db?.getUidDictionary();

    /// <summary>Unlinks the element from its steel object.</summary>
    public void RemoveLink(ElementId id)
    {
      Element element = m_doc?.GetElement(id);
      if (element != null)
        SteelElementProperties.RemoveFromElement(element);
    }
  }
}
