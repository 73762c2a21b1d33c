using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using CADDatabase = Autodesk.AdvanceSteel.CADLink.Database.Database;
using RvtDocument = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  // The steel model link's side of the manager: the host's model life cycle (load, save, synchronise), tasks, the UI.
  public partial class SteelModelManager
  {
    /// <summary>The steel object with the id in the document's steel model, or null.</summary>
    public FilerObject GetASObject(RvtDocument doc, Autodesk.AdvanceSteel.CADLink.Database.ObjectId id) => id == null ? null : GetASObject(doc, id.Handle);

    /// <summary>The steel connections UI, when loaded (it registers itself).</summary>
    public ISteelUIProxy UIProxy { get; set; }

    /// <summary>The host's side of the steel model link (it registers itself): what the host keeps of connections.</summary>
    public Autodesk.Revit.DB.Steel.IExternalModelCallback ExtModelCallback { get; set; }

    /// <summary>Runs the document's queued steel tasks; false when one of them failed.</summary>
    public bool ExecuteAllTasks(RvtDocument doc, bool bPropagateChanges = true) => GetAttachments(doc)?.Tasks.ExecuteAll(bPropagateChanges) ?? true;

    /// <summary>Loads the document's steel model (its id from the document's steel model info); false when it has none.</summary>
    public bool LoadAttachedModel(RvtDocument doc, Autodesk.Revit.DB.Steel.SteelModelFlavour flavour, int version, object projectInfo)
    {
      string id = Autodesk.Revit.DB.Steel.SteelModelInfo.Instance(doc).ExtModelId;
      if (string.IsNullOrWhiteSpace(id) || !CreateAttachedModel(doc))
        return false;
      GetAttachments(doc).ExtModelId = id;
      return true;
    }

    /// <summary>Saves the steel model with the document: its database, and its id in the document's steel model info.</summary>
    public bool SaveAttachedModel(RvtDocument doc)
    {
      SteelAttDocument att = GetAttachments(doc);
      if (att?.ASDoc == null)
        return false;
      att.ASDoc.CurrentCADDatabase.Save();
      Autodesk.Revit.DB.Steel.SteelModelInfo.Instance(doc).ExtModelId = att.ExtModelId;
      return true;
    }

    /// <summary>Loads the central model's steel model again (the changes already synchronised are in it).</summary>
    public bool ReloadLatest(RvtDocument doc, string centralExtModelId, int alreadySyncedChanges)
    {
      CloseAttachedModel(doc);
      if (!string.IsNullOrWhiteSpace(centralExtModelId))
        Autodesk.Revit.DB.Steel.SteelModelInfo.Instance(doc).ExtModelId = centralExtModelId;
      return LoadAttachedModel(doc, Autodesk.Revit.DB.Steel.SteelModelFlavour.SHARED_ONLY, 0, null);
    }

    /// <summary>Before synchronising: the queued steel tasks run, so the steel model holds every change.</summary>
    public bool PrepareForCheckin(RvtDocument doc) => ExecuteAllTasks(doc, true);

    /// <summary>After synchronising: the changes are in the central model, so none are pending.</summary>
    public void CheckinEnded(RvtDocument doc)
    {
      SteelAttDocument att = GetAttachments(doc);
      if (att != null)
        att.ModelChanges = null;
    }

    /// <summary>Runs the host's pending changes of the document's steel model as a task, now.</summary>
    public void ExecuteDelayedTask(RvtDocument doc)
    {
      SteelAttDocument att = GetAttachments(doc);
      Tasks.IASTask task = att?.RevitChanges.GetTask();
      if (task != null)
      {
        att.RevitChanges.Changes.Clear();
        att.Tasks.Enqueue(task);
      }
      ExecuteAllTasks(doc, true);
    }

    /// <summary>The kind of host element a steel object is shown as.</summary>
    public static void GetAssociatedObjectType(FilerObject fo, out Autodesk.Revit.DB.Steel.GeomObjectType type)
    {
      switch (fo)
      {
        case Autodesk.AdvanceSteel.Modelling.Beam b:
          type = (b as Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement).Role.Contains("Column") ? Autodesk.Revit.DB.Steel.GeomObjectType.kColumn : Autodesk.Revit.DB.Steel.GeomObjectType.kBeam;
          break;
        case Autodesk.AdvanceSteel.Modelling.Plate _:
          type = Autodesk.Revit.DB.Steel.GeomObjectType.Plate;
          break;
        case Autodesk.AdvanceSteel.Modelling.AnchorPattern _:
          type = Autodesk.Revit.DB.Steel.GeomObjectType.AchorPattern;
          break;
        case Autodesk.AdvanceSteel.Modelling.BoltPattern _:
          type = Autodesk.Revit.DB.Steel.GeomObjectType.BoltPattern;
          break;
        case Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject _:
          type = Autodesk.Revit.DB.Steel.GeomObjectType.kStructuralConnection;
          break;
        default:
          type = Autodesk.Revit.DB.Steel.GeomObjectType.kUNKNOWN;
          break;
      }
    }

    /// <summary>
    /// Makes the host elements of new steel objects (by handle) that have none: a steel element linked to each. The
    /// handles of the new elements and their ids.
    /// </summary>
    public static Dictionary<string, Autodesk.Revit.DB.ElementId> AddNewEnts2Rvt(RvtDocument doc, IDictionary<string, Guid> changedItems, IDictionary<string, Guid> newItems, bool bFlushWarnings)
    {
      var added = new Dictionary<string, Autodesk.Revit.DB.ElementId>();
      SteelAttDocument att = Instance.GetAttachments(doc);
      if (att == null || newItems == null)
        return added;
      foreach (var item in newItems)
      {
        if (att.RevitLink.GetRevitId(item.Value) != Autodesk.Revit.DB.ElementId.InvalidElementId)
          continue;
        var element = new Autodesk.Revit.DB.Steel.SteelProxyElement();
        doc.AddElement(element);
        Autodesk.Revit.DB.Steel.SteelElementProperties.AddToElement(element, item.Value, true);
        added[item.Key] = element.Id;
      }
      if (bFlushWarnings)
        RvtExtWarnings.FlushWarnings(doc);
      return added;
    }
  }
}
