using System;
using System.Collections.Generic;

using Autodesk.Revit.DB.Structure;

using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;

using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary><para/>
  /// Class used to handle 2027 BETA -> RTM beam upgrader.
  /// Removes fake ASBeam extensions that were extended via shortening features (only on one end).
  /// The file will need a graphical data upgrade (all tags have to be regenerated) since annotation tags and dimensions geometries refs 
  /// have changed.
  /// The idea should actually apply to any structural element but I limit this only to ASBeams
  /// (I take into account beams that have braces driven by them, braces will be lazy ).
  /// </summary>
  internal class StructuralBeamUpgrader
  {
    /// <summary>      
    /// Method that handles beam shortening removals and document tags upgrade.
    /// </summary>
    /// <param name="doc"></param>
    internal static void UpgradeStructuralBeamsThatMayRequireExtensions(Document doc)
    {
      // sanity checks
      if (null == doc)
        return;
      SteelAttDocument AttSteelDoc = SteelModelManager.Instance.GetAttachments(doc);
      // The Revit link is used to map Revit ids to steel handles, so without it there is nothing
      // to upgrade.
      RvtExtLink RvtExternalLink = AttSteelDoc?.RevitLink;
      if (null == RvtExternalLink)
        return;

      bool updated = false;

      // do internal revit transaction to upgrade doc revit elements 
      Transaction transaction = new Transaction(doc, "upgrade steel elements", true);
      transaction.Start();
      // The updater is created before any geometry changes so it records which elements had
      // annotations while the original state still exists.
      AnnotationsGeomRefTagUpdater updater = new AnnotationsGeomRefTagUpdater(doc);

      // for revit upgrades, collect all the elements that we need to upgrade (all structural framing commands)
      FilteredElementCollector collector = new FilteredElementCollector(doc);
      collector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming); // structural framing
      // Both framing and column instances are collected, but only those linked to a steel Beam are
      // processed further.
      HashSet<ElementId> adaptiveIds = collector.ToElementIds().ToHashSet();
      FilteredElementCollector collector2 = new FilteredElementCollector(doc);
      collector2.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralColumns); // structural columns
      adaptiveIds.UnionWith(collector2.ToElementIds().ToHashSet());

      // now collect all the AS objects that requre a document upgrade
      HashSet<ElementId> upgradedRvtIds = new HashSet<ElementId>();
      // guaranteed to give an exterior transaction opened (i.e revit is not allowed to open internal ones)
      if (adaptiveIds.Count > 0) {
        // Steel objects are only read here; the Revit geometry changes belong to the outer Revit
        // transaction.
        using (new FabricationReadOnlyTransaction(doc)) {
          foreach (var rvtid in adaptiveIds) {
            string extHandle = RvtExternalLink.GetExtHandle(rvtid);
            if (!string.IsNullOrEmpty(extHandle)) {
              Beam asBeam = FilerObject.GetFilerObjectByHandle(extHandle) as Beam;
              if (null != asBeam) {
                // mark element to be upgraded
                upgradedRvtIds.Add(rvtid);
                // if element had markers
                if (updater.SteelAnnotatedElems.Contains(rvtid)) {
                  // we need to backup the graphics data for correct tag generation
                  updater.PrepareGraphicsForTagTransfer(extHandle, rvtid);
                }
                // now filter the elements who might not require upgrade (that do not have fake extensions because they are driven by another element)
                // i.e braces
                bool potentialBeginExtenstion = false;
                bool potentialEndExtension = false;
                for (int i = 0, ic = asBeam.NumberOfDrivenConObj; i < ic; i++) {
                  PassiveConstructionObject conn = asBeam.GetDrivenConObj(i);
                  if (null != conn) {
                    AutoConstructionObject autoConn = conn as AutoConstructionObject;
                    if (null != autoConn) {
                      // If any auto connection is driven by the beam, both ends are treated as
                      // possibly extended, since a later change of the connection type would lose
                      // track of which end was shortened.
                      potentialBeginExtenstion = potentialEndExtension = true;
                      break;// filter guess because when beam connection changes from gusset to shortening we would lose the track
                    }
                  }
                }
                // Without an auto connection, only ends that carry a BeamShortening feature are
                // marked as candidates.
                if (!potentialBeginExtenstion || !potentialEndExtension) {
                  IEnumerable<ObjectId> features = asBeam.GetFeatures(true);
                  // filter by FAKE shortenings only - i.e only beam extensions that DO NOT have shortening driven by them
                  // (case of beam extensions when driven by adjacent beam)
                  foreach (ObjectId featId in features) {
                    BeamShortening beamShortening = FilerObject.GetFilerObject(featId) as BeamShortening;
                    if (null != beamShortening) {
                      //#revertBE new beam extension logic implies updated upgrades
                      if (Beam.eEnd.kBegin == beamShortening.End)
                        potentialBeginExtenstion = true;
                      else if (Beam.eEnd.kEnd == beamShortening.End)
                        potentialEndExtension = true;
                    }
                    // Once both ends are marked there is nothing more to learn from the remaining
                    // features.
                    if (potentialBeginExtenstion && potentialEndExtension)
                      break;
                  }
                }
                // if the revit element needs upgrading apply it
                if (potentialBeginExtenstion || potentialEndExtension) {
                  Element rvtElement = doc.GetElement(rvtid);
                  if (null != rvtElement) {
                    FamilyInstance rvtInstance = rvtElement as FamilyInstance;
                    //#revertBE
                    if (ShorteningUtilities.ShouldReverseASBeamFakeExtensionEnd(rvtInstance)) {
                      // For elements whose end direction is reversed relative to the steel beam,
                      // the begin and end flags are swapped so the extension is put on the
                      // matching Revit end.
                      bool fakeExt = potentialEndExtension;
                      potentialEndExtension = potentialBeginExtenstion;
                      potentialBeginExtenstion = fakeExt;
                    }
                    double beginLengthening, endLenghetning;
                    ShorteningUtilities.ComputeLengthenNeeds(doc, rvtElement, out beginLengthening, out endLenghetning);
                    // An end is extended only when it is a candidate and the computed length is
                    // positive; zero or negative lengths are skipped.
                    if (potentialBeginExtenstion && beginLengthening > 0)
                      ShorteningUtilities.ApplyExtension(doc, rvtElement, true, beginLengthening);
                    if (potentialEndExtension && endLenghetning > 0)
                      ShorteningUtilities.ApplyExtension(doc, rvtElement, false, endLenghetning);
                    // Set even when no extension length was positive, so the transaction is still
                    // committed for every candidate element.
                    updated = true;
                  }
                }
              }
            }
          }
        }
      }
      //// end of updating ASElements inside a transaction

      // upgrade the tags to be regenerated
      // this function happens to be called duribg the doc upgrade phasefrom the reservedmethod multipher upgrade 
      updater.MakeDimensionRefsLazy();

      if (updated) {
        TransactionStatus status = transaction.Commit();
        if (status != TransactionStatus.Committed) {
          // Serious condition, should not happen
          Document.SetAbortOpenFlag(Document.DocumentAbortOpenStatus.FailureBackOut);
          throw new InvalidOperationException($"Critical error during document upgrade: transaction failed to commit with status {status}. " +
                                              "Document opening aborted.");
        }
      }
      else
        transaction.RollBack();

      // do permanent updations inside tags afterwards so to safely check if the element had tags in the transaction above
      updater.ResetHistoryAndUpdateGraphicsTags(upgradedRvtIds);
    }
  }
}
