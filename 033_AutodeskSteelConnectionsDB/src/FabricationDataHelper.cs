/*
 * Converts Revit elements into attached steel-model objects and returns the ids of those that
 * could not be converted. AddFabricationData ensures the attached model exists and, outside a
 * paste, calls CreateASObjects. That method runs CreateASObjectsImpl inside an already open write
 * transaction or in one it opens and commits. The implementation sends concrete elements to
 * external-element creation and family instances to beam creation, and handles structural
 * connection handlers after all other elements. Cope pairs gathered during beam feature transfer
 * then become notch connection handlers. Exceptions are reported through SCAssert and not
 * propagated.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.SteelConnectionsDB.FamilyProfile;
using Autodesk.SteelConnectionsDB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SteelConnectionsDB
{
  static class FabricationDataHelper
  {
    /// <summary>
    /// The returned list is empty when the attached model cannot be created, during a paste, or
    /// with no attachment document, even though nothing was converted.
    /// </summary>
    internal static IList<ElementId> AddFabricationData(Document doc, IList<Element> rvtElements, 
      bool bCheckExtensibleStorage = false,  bool bCreateASConcreteExternal = false, bool bTransferFeatures = false, bool withWarnings = false)
    {
      IList<ElementId> rejected = new List<ElementId>();

      bool isOk = false;
      try
      {
        isOk = SteelModelManager.Instance.CreateAttachedModel(doc);

        if (isOk && SteelModelSyncState.Instance(doc).DuringPaste == false)
        {
          SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
          if (attachments != null)
          {
            rejected = CreateASObjects(doc, rvtElements, bCheckExtensibleStorage, bCreateASConcreteExternal, bTransferFeatures);
          }
        }
      }
      catch (Exception exc)
      {
        isOk = false;
        SCAssert.Assert(false, exc);
      }

      // With warnings on, each element that could not be converted gets the warning.
      if (withWarnings)
        foreach (ElementId id in rejected)
          RvtExtWarnings.PostWarning(doc, id, RvtExtWarnings.CouldNotAddFabricationDataToInputElements);
      return rejected;
    }//AddFabricationData

    //create non-firewalled Revit elements first
    //then create the Revit joints
    static private IList<ElementId> CreateASObjectsImpl(Document doc, IList<Element> rvtElements,  out List<Tuple<ElementId, ElementId>> elemsConnCope, 
      bool bCheckExtensibleStorage = false, bool bCreateASConcreteExternal = false, bool bTransferFeatues = false)
    {
      List<ElementId> rejected = new List<ElementId>();

      // isOk only accumulates. An element is added to rejected only when its own conversion
      // fails.
      bool isOk = rvtElements != null && rvtElements.Any();

      // Assigned before the loop so the out parameter is set even when no element produces a cope
      // pair.
      elemsConnCope = new List<Tuple<ElementId, ElementId>>();

      List<Element> rvtJoints = new List<Element>();

      // Fetched once and passed to each joint creation call below.
      SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
      foreach(Element rvtElem in rvtElements)
      {
        // The concrete test runs first, so a concrete element never reaches the handler or beam
        // branches.
        if (ElementSelection.IsConcreteObject(rvtElem))
        {
          bool elemOk = CreateASConcreteExternalElementFromRvtElement(doc, rvtElem, bCreateASConcreteExternal);
          isOk = elemOk && isOk;
          if (!elemOk)
            rejected.Add(rvtElem.Id);
          continue;
        }

        //filter out Revit "Joints"
        if (rvtElem as StructuralConnectionHandler != null)
        {
          rvtJoints.Add(rvtElem);
          continue;
        }

        //we only handle FamilyInstance
        FamilyInstance rvtFamInst = rvtElem as FamilyInstance;
        // Elements that are not concrete, not handlers and not family instances are skipped
        // without being added to rejected.
        if (rvtFamInst != null)
        {
          bool beamOk = CreateASBeamFromRvtBeam(doc, rvtFamInst, ref elemsConnCope, bTransferFeatues);
          isOk = beamOk && isOk;
          if (!beamOk)
            rejected.Add(rvtElem.Id);
        }

      }//foreach

      //handle Revit "Joints"
      foreach (Element rvtElem in rvtJoints)
      {
        // Joints are processed only after every other element; a handler that already has steel
        // properties is skipped, and joint creation never adds to rejected.
        SteelElementProperties elemProps = SteelElementProperties.GetSteelElementProperties(rvtElem);
        if (elemProps == null)
        {
          // bCheckExtensibleStorage selects the upgrade path; otherwise the joint is created with
          // an empty input-point list.
          if(bCheckExtensibleStorage)
            SteelModelCallback.CreateJointFromSCHUpgrade(doc, rvtElem, attachments);
          else
            SteelModelCallback.CreateJointFromSCH(doc, rvtElem, attachments, new List<ConnectionInputPoint>(), null, null);
        }
      }//foreach
      
      return rejected;
    }//CreateASObjectsImpl

    //return a list of rejected elements
    static private IList<ElementId> CreateASObjects(Document doc, IList<Element> rvtElements, bool bCheckExtensibleStorage = false,
      bool bCreateASConcreteExternal = false, bool bTransferFeatues = false)
    {
      IList<ElementId> rejected = new List<ElementId>();

      try
      {
        // Null or empty input returns an empty list without opening a transaction.
        if (rvtElements != null && rvtElements.Count > 0)
        {
          List<Tuple<ElementId, ElementId>> elemsConnCope = new List<Tuple<ElementId, ElementId>>();
          // Reuses a write transaction already open on the document; otherwise the work runs in
          // its own transaction, which is committed before notches are made.
          if (FabricationOnlyTransaction.IsWriteTransactionStarted(doc))
          {
            rejected = CreateASObjectsImpl(doc, rvtElements, out elemsConnCope, bCheckExtensibleStorage, bCreateASConcreteExternal, bTransferFeatues);
          }
          else
          {
            using (FabricationTransaction fabrTr = new FabricationTransaction(doc, false, "build fabrication objects", true))
            {
              rejected = CreateASObjectsImpl(doc, rvtElements, out elemsConnCope, bCheckExtensibleStorage, bCreateASConcreteExternal, bTransferFeatues);
              fabrTr.Commit();
            }
          }

          //make pair of AS elements notched
          bool bHasNotches = elemsConnCope.Any();
          // Notch handlers are created only after conversion, and only when the document is
          // modifiable; otherwise the gathered cope pairs are dropped.
          if (bHasNotches == true && doc.IsModifiable)
          {
            // One handler type, loaded by name, serves every pair.
            StructuralConnectionHandlerType scHandlerType = SteelModelUtilities.LoadConnType(doc, "parametricnotch");

            List<Element> scHandlers = new List<Element>();
            foreach (Tuple<ElementId, ElementId> tuple in elemsConnCope)
            {
              List<ElementId> objIds = new List<ElementId>();
              objIds.Add(tuple.Item1);
              objIds.Add(tuple.Item2);
              // Each cope pair becomes one handler over its two element ids, and pending tasks run
              // after each creation, not once at the end.
              var scHandler = StructuralConnectionHandler.Create(
                                                      doc,
                                                      objIds,
                                                      scHandlerType.Id);

              scHandlers.Add(scHandler);

              SteelModelManager.Instance.ExecuteAllTasks(doc, true);
            }

          }//if has notches
        }
      }
      catch(Exception exc)
      {
        SCAssert.Assert(false, exc);
      }

      return rejected;
    }//CreateASObjects

    /// <summary>
    /// Returns true when the beam already has steel properties or a Beam object is created and
    /// opened. It returns false when no cell is possible, no BeamData exists, creation gives a null
    /// id, the object is not a Beam, or an exception occurs.
    /// </summary>
    static private bool CreateASBeamFromRvtBeam(Document doc, FamilyInstance rvtBeam, ref List<Tuple<ElementId, ElementId>> elemsConnCope, bool transferFeatures = false)
    {
      bool bRes = false;

      try
      {
        SteelElementProperties elemProps = SteelElementProperties.GetSteelElementProperties(rvtBeam);
        if (elemProps != null)
        {
          bRes =  true;
        }
        else  if (SteelElementProperties.CanHaveCell(rvtBeam))
        {
          //get obj data
          BeamData objData = rvtBeam.GetObjectData(doc) as BeamData;
          
          if (objData != null)
          {
            RvtFeaturesProvider rvtFeatures = null;
            // The features provider is built before the steel object is created and is used only
            // once creation succeeds.
            if (transferFeatures)
            {
              rvtFeatures = new RvtFeaturesProvider(rvtBeam);
            }

            //create as object
            ObjectId objId = ASCreator.Create(doc, objData);
            if (!objId.IsNull())
            {
              Beam asBeam = DatabaseManager.Open(objId) as Beam;
              if (asBeam != null)
              {
                //add ID to the element's extended data
                SteelElementProperties.AddToElement(rvtBeam, asBeam.GetUniqueId(), true);

                //add the material of this object to the list of in use materials for this document
                if (!string.IsNullOrEmpty(objData.Material))
                {
                  // Registration should return the same material name; a mismatch only raises an
                  // assertion and does not fail the beam.
                  string material = HelperMethods.RegisterMaterialForASElement(objData.Material, doc);
                  SCAssert.Assert(objData.Material == material, "Material for AS element not registered in map!");
                }

                //return success
                bRes = true;


                //verify wether the element is associated with multiple solids that cann not be fabricated
                if (SteelModelUtilities.HasMultipleFabricationHostSolids(rvtBeam))
                {
                  // The warning is posted, yet the beam still counts as converted.
                  RvtExtWarnings.PostWarning(doc, rvtBeam.Id, RvtExtWarnings.MultiSolidSteelHostFabricationWarning);
                }

                if (null != rvtFeatures)
                {
                  //transfer creation and additions features of the Revit element
                  rvtFeatures.TransferFeaturesToSteelElement(rvtBeam, asBeam, ref elemsConnCope);
                }
              }
            }
          }
        }
      }
      catch(Exception exc)
      {
        SCAssert.Assert(false, exc);
      }

      return bRes;
    }

    /// <summary>
    /// Returns true when the element already has steel properties or when an external element is
    /// written and linked. With bCreateASConcreteExternal false and no properties, it returns
    /// false, so the caller rejects the element.
    /// </summary>
    static private bool CreateASConcreteExternalElementFromRvtElement(Document doc, Element rvtElem, bool bCreateASConcreteExternal)
    {
      bool bRes = false;

      try
      {
        if (rvtElem != null)
        {
          SteelElementProperties elemProps = SteelElementProperties.GetSteelElementProperties(rvtElem);
          if (elemProps != null)
          {
            bRes =  true;
          }
          else if (bCreateASConcreteExternal)
          {
            //return an external element
            ExternalConElement foundCutter = new ExternalConElement();
            // Written to the database before its unique id is stored on the Revit element.
            foundCutter.WriteToDb();
            SteelElementProperties.AddToElement(rvtElem, foundCutter.GetUniqueId(), false);

            ObjectData objData = rvtElem.GetObjectData(doc);
            string reg = null;
            if (objData != null && (!string.IsNullOrEmpty(objData.Material)))
            {
              reg = HelperMethods.RegisterMaterialForASElement(objData.Material, doc);
              SCAssert.Assert(objData.Material == reg, "Material for AS element not registered in map!");
            }

            // The self-assignment runs the CS getter and then the setter, after the external
            // element has been linked to the Revit element.
            foundCutter.CS = foundCutter.CS;

            bRes = true;
          }
        }
      }
      catch(Exception exc)
      {
        SCAssert.Assert(false, exc);
      }

      return bRes;
    }
  }//class FabricationDataHelper
}
