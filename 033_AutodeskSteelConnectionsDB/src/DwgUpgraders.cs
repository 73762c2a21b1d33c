using System;
using System.Collections.Generic; // HashSet
using System.Linq; //OfClass

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.Utility;
using Autodesk.AdvanceSteel.Connection; // ConnectionHoleFeature
using Autodesk.AdvanceSteel.Contours; // Hole

using Autodesk.SteelConnectionsDB.Utils; // DebugHelper
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary><para/>
  /// Class that handles upgrades that imply graphics refreshing 
  /// (i.e can be set to force a tag refresh).<para/>
  /// </summary>
  internal class DwgUpgraders
  {
    // object type of the plates whose graphics are regenerated
    private const int ActiveBasePlateType = 300;

    /// <summary>      
    /// For steel documents coming from the backup cache Upgrader the element's graphical data has been corrupted.
    /// This specific corruption implies a wrong hole body/tag in the object's representation
    /// We need to recompute this specific graphical data in accordance with opened sc version.<para/>
    /// </summary>
    internal static void UpgradeGraphicsCache_HoleBodiesTags(Document doc) {
      // sanity checks
      if (null == doc)
        return;
      // Documents without steel attachments carry no steel graphics to regenerate.
      SteelAttDocument AttSteelDoc = SteelModelManager.Instance.GetAttachments(doc);
      if (AttSteelDoc == null)
        return;

      IList<AdvanceSteel.CADLink.Database.ObjectId> upgradeAsIds = new List<AdvanceSteel.CADLink.Database.ObjectId>();
      // Ids are only collected under the read-only transaction; the write is done afterwards in
      // forceGraphicsUpgradeInDwg.
      try {
        // apply upgrade that forces graphics recomputation
        bool generateHistory = true;
        using (new FabricationReadOnlyTransaction(doc)) {
          var allObjects = ElementSelection.GetAllRelevantASElements(doc, false);
          foreach (var asId in allObjects) {
            FilerObject obj = DatabaseManager.Open(asId);
            if (null == obj)
              continue;
            // filter non-active objects - they do not have graphics on their own
            AtomicElement asObj = obj as AtomicElement;
            if (null == asObj)
              continue;
            // filter active elements 
            if (!(asObj is Plate
              || asObj is Beam))
              continue;
            // fetch its features
            IEnumerable<AdvanceSteel.CADLink.Database.ObjectId> features = asObj.GetFeatures(false);
            if (null == features)
              continue;
            // filter those that have a hole body in their graphical representation 
            foreach (var feature in features) {
              // Only connection hole features that have a hole count; the element is queued once,
              // on the first such feature found.
              if (!(DatabaseManager.Open(feature) is ConnectionHoleFeature))
                continue;
              Hole hole = (DatabaseManager.Open(feature) as ConnectionHoleFeature).Hole;
              if (null == hole)
                continue;
              upgradeAsIds.Add(asId);
              break;
            }
          }
        }
        // Runs even when nothing was collected; forceGraphicsUpgradeInDwg returns at once for an
        // empty list.
        forceGraphicsUpgradeInDwg(doc, upgradeAsIds, generateHistory);
      }
      catch (Exception e) {
        SCAssert.Assert(true, e);
      }
    }

    /// <summary>      
    /// For steel documents coming from the backup cache Upgrader:<para/>
    /// Plates do now have a document change on tangent-perpendicular-near-face-reference changes, whereas previously they didnt. 
    /// This implies, plate graphical generation same as the steel document backup file not be in sync with the opened steel document Revit element counterparts.
    /// We need to recompute this specific plate graphical data through a forced upgrade.<para/>
    /// </summary>
    internal static void UpgradeGraphicsCache_PlateAddCenterlines(Document doc) {
      // sanity checks
      if (null == doc)
        return;
      // Without steel attachments there are no plates to upgrade.
      SteelAttDocument AttSteelDoc = SteelModelManager.Instance.GetAttachments(doc);
      if (AttSteelDoc == null)
        return;

      IList<AdvanceSteel.CADLink.Database.ObjectId> upgradeAsIds = new List<AdvanceSteel.CADLink.Database.ObjectId>();
      try {
        // apply upgrade that forces graphics recomputation
        bool generateHistory = true;
        using (new FabricationReadOnlyTransaction(doc)) {
          var allObjects = ElementSelection.GetAllRelevantASElements(doc, false);
          foreach (var asId in allObjects) {
            FilerObject obj = DatabaseManager.Open(asId);
            if (null == obj)
              continue;
            // filter non-active objects - they do not have graphics on their own
            // filter active elements 
            if (ActiveBasePlateType != (int)obj.Type())
              continue;
            upgradeAsIds.Add(asId);
          }
        }
        forceGraphicsUpgradeInDwg(doc, upgradeAsIds, generateHistory);
      }
      catch (Exception e) {
        SCAssert.Assert(true, e);
      }
    }

    /// <summary>      
    /// Executes recomputation of graphical data for a specified list of ids.
    /// With the keepOldGraphicsHistory argument we stipulate should we keep the previous changes records (i.e the regeneration would be recorded the same as a change).
    /// If false, the recomputation would be applied as the base transaction of the current scdb version.
    /// </summary>
    private static void forceGraphicsUpgradeInDwg(Document doc, IList<AdvanceSteel.CADLink.Database.ObjectId> upgradeASIds, bool keepOldGraphicsHistory = true) {
      // sanity checks
      if (null == doc || null == upgradeASIds)
        return;
      // An empty list skips the transaction entirely, so nothing is committed.
      if (upgradeASIds.Count() > 0) {
        // do not generate document changes -changes genuinely come from dwg upgrading and hence we cannot track them
        using (var transaction = new FabricationOnlyTransaction(doc, false, true, false)) {
          foreach (var asId in upgradeASIds) {
            FilerObject obj = SteelModelManager.Instance.GetASObject(doc, asId);
            if (null != obj) {
              if (keepOldGraphicsHistory) {
                // Marking the object changed regenerates its graphics as an ordinary recorded
                // change, which keeps the earlier history.
                obj.markChanged(false);
              }
              else {
                GraphicsGenerationDataHistory historyData = new GraphicsGenerationDataHistory();
                // Saving fresh history data with NextSolidTag set to 0 starts solid tag numbering
                // again, making the regeneration the new base state.
                historyData.NextSolidTag = 0;
                AsyncRvtDataSerializer.SaveGraphicalData(obj, historyData);
              }
            }
          }
          transaction.Commit();
        }
      }
    }

    /// <summary>      
    /// Convert old material settings into new material settings (Revit object owned)<para/>
    /// </summary>
    internal static void UpgradeStructuralConnectionType_SaveParams(Document doc) {
      // Note: we shouldnt be here for linked documents at all, but just to be sure!
      // So we get the native Document
      if (null == doc || doc.IsLinked)
        return;

      bool dirty = false;
      // The transaction is committed only if some type was filled, and otherwise rolled back so
      // the document stays untouched.
      Transaction transaction = new Transaction(doc, "Upgrade structural connection type params", true);
      transaction.Start();

      // do this for all StructuralConnectionHandlerType in the project
      List<Autodesk.Revit.DB.Structure.StructuralConnectionHandler> conns = null;
      FilteredElementCollector connsCollector = new FilteredElementCollector(doc);
      connsCollector.OfClass(typeof(Autodesk.Revit.DB.Structure.StructuralConnectionHandler));
      if (connsCollector.Count() > 0) {
        conns = connsCollector.Cast<Autodesk.Revit.DB.Structure.StructuralConnectionHandler>().ToList();
        bool restore = SteelDwgSettingsManager.Instance.EnableAudit;
        // Audit is turned off while parameters are copied and the previous value is put back
        // afterwards; an exception inside the loop skips that restore.
        SteelDwgSettingsManager.Instance.EnableAudit = false;
        // We need to do this for any connections settings,     
        // in principle old Revit documents have only one StructuralConnectionHandlerType element inside   
        // it doesnt matter how many connections do we have in this model
        foreach (var conn in conns) {
          var connType = (Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType)doc.GetElement(conn.GetTypeId());
          // A type whose detailed parameter buffer is already filled is skipped, so running the
          // upgrade again does not overwrite it.
          if (null != connType && connType.GetDetailedParametersBufferSize() <= 0) {
            SteelModelUtilities.SaveParametersToType(doc, conn);
            dirty = true;
          }
        }
        SteelDwgSettingsManager.Instance.EnableAudit = restore;
      }
      if (dirty)
        transaction.Commit();
      else
        transaction.RollBack();

      // Fortunately I dont really have anything to do for AnalyticsHome
      // bot for StructuralConnectionHandlerType, because value is readed in every recalculation
    }

    /// <summary>      
    /// Upgrade document as-built element data<para/>
    /// </summary>
    internal static void UpgradeASObjectsMaterials_CorrectUnlinkedRvtASMaterials(Document doc) {
      // this should not be necessary, SCB are not used yet in scdb
      // LEFT HERE TO RESERVE ANY VERSION UPGRADING OPERATIONS NEEDED TO UPGRADE SCB
    }

    // #connection-settings
    internal static void UpgradeStructuralConnectionsWithUserDefinedPoints(Document doc) {
      // sanity checks
      if (null == doc)
        return;
      SteelAttDocument AttSteelDoc = SteelModelManager.Instance.GetAttachments(doc);
      if (AttSteelDoc == null)
        return;

      IList<AdvanceSteel.CADLink.Database.ObjectId> upgradeAsIds = new List<AdvanceSteel.CADLink.Database.ObjectId>();
      try {
        // apply upgrade that forces graphics recomputation
        bool generateHistory = true;
        using (new FabricationReadOnlyTransaction(doc)) {
          ClassTypeFilter filter = new ClassTypeFilter();
          // Only auto construction and plate extension objects are scanned for user-defined point
          // drivers.
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kAutoConstructionObject);
          filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kWindcePlateExtCtObj);
          var allObjects = ElementSelection.GetASElements(doc, filter, false);
          foreach (var asId in allObjects) {
            FilerObject obj = DatabaseManager.Open(asId);
            if (null == obj)
              continue;
            // filter passive connection objects
            if (!(obj is PassiveConstructionObject))
              continue;
            // fetch its drivers
            var passives = obj as PassiveConstructionObject;
            IEnumerable<AdvanceSteel.CADLink.Database.ObjectId> drivers = passives.Drivers;
            if (null == drivers)
              continue;
            // filter those that are driven by a user defined point
            foreach (var driver in drivers) {
              if (!(DatabaseManager.Open(driver) is UserDefinedPoint))
                continue;
              // One user-defined point driver is enough to queue the connection; the loop stops at
              // the first match.
              upgradeAsIds.Add(asId);
              break;
            }
          }
        }
        forceGraphicsUpgradeInDwg(doc, upgradeAsIds, generateHistory);
      }
      catch (Exception e) {
        SCAssert.Assert(true, e);
      }
    }
  }
}
