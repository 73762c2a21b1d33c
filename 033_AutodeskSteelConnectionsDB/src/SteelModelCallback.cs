/*
 * Creates fabrication objects (plates, patterns, notches, cuts, welds and connection joints) in
 * the steel database attached to a Revit document, starting from Revit elements, curve loops or
 * pick points. Each entry point checks its inputs and first registers fabrication data on any
 * input element that lacks it. It then builds the object inside a fabrication transaction and maps
 * the new shape's unique id to a Revit subelement key. Finally it reports the parent ids to
 * SteelModelDynamicUpdater, flushes collected warnings and asks Revit to regenerate the affected
 * steel elements. Connection joints are not built directly: CreateJointFromSCH registers a change
 * request with the attached document and then re-extends the input members through
 * LengthenInputELements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnections.ASRvtGeomConversions.DTO;
using Autodesk.SteelConnectionsDB.Utils;
using GeometryConversion = Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion;

namespace Autodesk.SteelConnectionsDB
{
  partial class SteelModelCallback : ISteelModelCallback
  {
    //new member code for creating new elements (join, detail, cut)
    //this one is called when we start from existing Revit element
    //only the first curve loop of crvLoop is used
    public bool CreateExternalElement(Document doc, ElementId id, GeomObjectType type,
                                      IList<CurveLoop> crvLoop, IList<Reference> parents, XYZ normal, out int subelementKey)
    {
      // The gatekeeper scope spans the whole method, so warnings raised during creation are
      // collected and flushed near the end instead of being shown one by one.
      using (var hideDlg = new RvtExtWarnings.LazyFailureGatekeeper(doc))
      {
        subelementKey = -1;
        // The subelementKey is set to -1 before any early return, so every failure path leaves the
        // caller with -1.
        if (doc is null || !crvLoop.Any()) return false;

        // The steel model info is fetched only as a precondition check; if it is missing, the
        // method stops before any fabrication data is touched.
        SteelModelInfo steelModelInfo = SteelModelInfo.Instance(doc);
        if (steelModelInfo is null)
        {
          SCAssert.Assert(false, "SteelModelLink should not be null!");
          return false;
        }

        // Hole patterns and contour notches can be built from the curve and parent alone; every
        // other type needs a real Revit element. For example, HolePattern gives false, so an
        // invalid id is accepted and revitElem stays null.
        bool completeRvtDataNeeded = !(type == GeomObjectType.HolePattern || type == GeomObjectType.BeamMultiContourNotch || type == GeomObjectType.PlateContourNotch);
        if (completeRvtDataNeeded && id == ElementId.InvalidElementId) return false;

        Element revitElem = null;
        if (completeRvtDataNeeded)
        {
          revitElem = doc.GetElement(id);
          if (revitElem is null)
          {
            SCAssert.Assert(false, "Revit element should not be null!");
            return false;
          }
        }

        // Parents are split into two groups here. Those with no fabrication id are collected so
        // data can be added to them. Those that already have an id but sit in a Revit group are
        // flagged for a geometry regeneration instead.
        List<Element> elementsWithoutFDID = new List<Element>();
        foreach (Reference parent in parents)
        {
          if (parent != null)
          {
            Element parentElement = doc.GetElement(parent.ElementId);
            if (parentElement != null)
            {
              Guid parentFabricationID = SteelElementProperties.GetFabricationUniqueID(doc, parent);
              if (parentFabricationID == Guid.Empty)
              {
                elementsWithoutFDID.Add(parentElement);
              }
              else if (parentElement.GroupId != ElementId.InvalidElementId)
              {
                if (SteelElementProperties.GetSteelElementProperties(parentElement) is { } parentProperties)
                {
                  parentProperties.SetChanged(SteelElementRegenChangeType.Geometry);
                }
              }
            }
          }
        }

        // Fabrication data must exist on every parent before the new object can reference it. If
        // the helper reports even one failed element, nothing is created.
        IList<ElementId> failedToAddFDData = FabricationDataHelper.AddFabricationData(doc, elementsWithoutFDID, false, false);
        if (failedToAddFDData != null && failedToAddFDData.Count > 0)
        {
          return false;
        }

        // Only the newly registered parents are checked. An empty list leaves the flag true. A
        // parent with no steel properties at all forces false, just as one whose HasGraphics is
        // false does.
        bool elementsHaveGraphics = true;
        foreach (Element parentElement in elementsWithoutFDID)
        {
          if (SteelElementProperties.GetSteelElementProperties(parentElement) is { } parentProperties)
          {
            elementsHaveGraphics &= parentProperties.HasGraphics;
          }
          else
          {
            elementsHaveGraphics = false;
          }
        }

        if (!elementsHaveGraphics)
        {
          return false;
        }

        // Create the new fabrication element and add it to the database
        try
        {
          // Only the first loop of crvLoop is copied into the CurveArray that the creation helpers
          // expect; any further loops are ignored.
          CurveArray curveArray = new CurveArray();
          CurveLoop cl = crvLoop.First();
          foreach (Curve c in cl)
          {
            curveArray.Append(c);
          }

          // The HashSet collapses duplicate parent ids, so a parent referenced twice is reported
          // once to the updater.
          HashSet<Guid> parentUIDs = new HashSet<Guid>();
          SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
          if (attachments is not null)
          {
            DefaultFilerProvider defaults = attachments.DefProvider;
            // The primary member is the first parent's fabrication id. It stays Guid.Empty when
            // there are no parents or when the first one has no id.
            Reference firstParent = parents.FirstOrDefault();
            Guid primaryMember = Guid.Empty;
            if (firstParent is not null)
            {
              primaryMember = SteelElementProperties.GetFabricationUniqueID(doc, firstParent);
            }

            Guid shapeUid = Guid.Empty;

            using (var trans = new FabricationTransaction(doc, false, "build fabrication object", true))
            {
              // A type that is not listed here creates nothing, yet the transaction is still
              // committed, the updater is still notified and the method returns true.
              switch (type)
              {
                case GeomObjectType.Plate:
                  CreatePlate(doc, defaults, revitElem, curveArray, normal);
                  // A plate is created from its own Revit element and curve, so no parent
                  // reference is expected for it.
                  SCAssert.Assert(firstParent is null, "what is this?");
                  break;
                case GeomObjectType.HolePattern:
                  FilerObject hole = PatternObjectsEdititingUtilities.CreateHolePattern(doc, curveArray, primaryMember, normal, null);
                  // In the single-parent cases, the primary member becomes the only parent id, and
                  // only when it is known.
                  if (Guid.Empty != primaryMember)
                  {
                    parentUIDs.Add(primaryMember);
                  }
                  if (null != hole)
                  {
                    shapeUid = hole.GetUniqueId();
                  }
                  break;
                case GeomObjectType.PlateContourNotch:
                  FilerObject contourN = CreatePlateContourNotch(doc, curveArray, revitElem, primaryMember);
                  if (Guid.Empty != primaryMember)
                  {
                    parentUIDs.Add(primaryMember);
                  }
                  if (null != contourN)
                  {
                    shapeUid = contourN.GetUniqueId();
                  }
                  break;
                case GeomObjectType.BeamMultiContourNotch:
                  FilerObject contourB = CreateBeamMultiContourNotch(doc, curveArray, primaryMember);
                  if (Guid.Empty != primaryMember)
                  {
                    parentUIDs.Add(primaryMember);
                  }
                  if (null != contourB)
                  {
                    shapeUid = contourB.GetUniqueId();
                  }
                  break;
                // Bolt patterns can join several members, so every non-null parent with a
                // fabrication id is added, not just the first.
                case GeomObjectType.BoltPattern:
                  foreach (Reference par in parents)
                  {
                    Guid parentUid = Guid.Empty;
                    if (par != null)
                    {
                      parentUid = SteelElementProperties.GetFabricationUniqueID(doc, par);
                    }
                    if (Guid.Empty != parentUid)
                    {
                      parentUIDs.Add(parentUid);
                    }
                  }
                  PatternObjectsEdititingUtilities.CreateBoltPattern(doc, curveArray, revitElem, parentUIDs, normal);
                  break;

                // The same parent collection as for bolt patterns is used here, and the set is
                // handed to the anchor pattern creator.
                case GeomObjectType.AchorPattern:
                  foreach (Reference par in parents)
                  {
                    Guid parentUid = Guid.Empty;
                    if (par != null)
                    {
                      parentUid = SteelElementProperties.GetFabricationUniqueID(doc, par);
                    }
                    if (Guid.Empty != parentUid)
                    {
                      parentUIDs.Add(parentUid);
                    }
                  }
                  PatternObjectsEdititingUtilities.CreateAchorPattern(doc, curveArray, revitElem, parentUIDs, normal);
                  break;

                // Unlike the hole pattern and notch cases, the shear stud creator's result is not
                // kept. For this type shapeUid stays empty and subelementKey stays -1.
                case GeomObjectType.ShearStudPattern:
                  PatternObjectsEdititingUtilities.CreateShearStudPattern(doc, curveArray, revitElem, primaryMember, normal);
                  if (Guid.Empty != primaryMember)
                  {
                    parentUIDs.Add(primaryMember);
                  }
                  break;
              }

              // The commit happens only after the switch. An exception thrown by any creator skips
              // the commit and goes to the catch, which returns false.
              trans.Commit();
            }

            // Only hole patterns and the two notch types set shapeUid. Plates, bolt, anchor and
            // shear stud patterns return with subelementKey -1 even on success.
            if (Guid.Empty != shapeUid)
            {
              subelementKey = attachments.SubelementsInfo.GetRvtSubelementId(shapeUid);
              SCAssert.Assert(!(-1 == subelementKey), "No subelement key for newely created subelement");
            }

            // The updater is told after the commit, so the parent ids it receives refer to
            // elements already present in the fabrication model.
            SteelModelDynamicUpdater.FabricationElementWillBeCreatedOrModified(doc, type, parentUIDs);
          }
        }
        catch (Exception e)
        {
          SCAssert.Assert(false, "CreateExternalElement error", e);
          return false;
        }

        // The gatekeeper's collected warnings are flushed here; the returned set names steel
        // elements whose graphics are out of date.
        ISet<ElementId> steelElementsToBeRegenerated = RvtExtWarnings.FlushWarnings(doc);
        if (steelElementsToBeRegenerated.Count > 0)
        {
          // The fully qualified name selects the Revit API steel manager, which is distinct from
          // the SteelModelManager.Instance used above to reach the attachments.
          Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(
            doc,
            steelElementsToBeRegenerated,
            new HashSet<ElementId>());
        }
        return true;
      }
    }

    //new member code for creating new elements (join)
    //this on is called when connection is not yet created - from SCs member
    public bool CreateExternalElement(Document doc, ElementId id, GeomObjectType type, 
                                      IList<XYZ> presetAdditionalPoints, IList<Guid> pointsUids)
    {
      // This overload builds a joint for a connection handler that has no fabrication counterpart
      // yet, with optional preset input points.
      using (var hideDlg = new RvtExtWarnings.LazyFailureGatekeeper(doc))
      {
        if (doc is null || id == ElementId.InvalidElementId) return false;

        // The attached fabrication model is created or ensured first; its result also becomes the
        // default return value when no joint is attempted.
        bool bRet = SteelModelManager.Instance.CreateAttachedModel(doc);
        if (!bRet)
        {
          SCAssert.Assert(false, "Fabrication model failed to initialize.");
          return false;
        }

        try
        {
          SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
          if (att is not null)
          {
            // define filer parameters
            StructuralConnectionHandler connHandler = doc.GetElement(id) as StructuralConnectionHandler;

            // Only a StructuralConnectionHandler with type StructConnection leads to a joint. In
            // any other case bRet keeps the true value from CreateAttachedModel.
            if (connHandler is not null && type == GeomObjectType.StructConnection)
            {
              // Default joint parameters are read from the handler's type here and passed on, so
              // CreateJointFromSCH does not read them again.
              IFiler defParams = GetIFilerFromSCHType(doc, connHandler);
              List<ConnectionInputPoint> presetInputPoints = null;
              // Points and uids are paired by index only when both lists exist, are non-empty and
              // have the same length. For example, 2 points with 3 uids leave presetInputPoints
              // null, so the joint is created without presets.
              if (presetAdditionalPoints is not null && pointsUids is not null)
              {
                int ptsCount = presetAdditionalPoints.Count();
                if (ptsCount > 0 && ptsCount == pointsUids.Count())
                {
                  presetInputPoints = new List<ConnectionInputPoint>();
                  for (int i = 0; i < ptsCount; i++)
                  {
                    presetInputPoints.Add(
                        new ConnectionInputPoint(presetAdditionalPoints[i], pointsUids[i])
                        );
                  }
                }
              }
              bRet = CreateJointFromSCH(doc, connHandler, att, presetInputPoints, defParams);
            }
          }

        }
        catch (Exception e)
        {
          SCAssert.Assert(false, e);
          return false;
        }

        // Warnings are still flushed when CreateJointFromSCH fails, so the warnings it posted
        // reach the user.
        ISet<ElementId> steelElementsToBeRegenerated = RvtExtWarnings.FlushWarnings(doc);
        if (steelElementsToBeRegenerated.Count > 0)
        {
          Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(
            doc,
            steelElementsToBeRegenerated,
            new HashSet<ElementId>());
        }
        return bRet;
      }
    }

    //new member code for creating elements within existing joint - cuts
    public bool CreateExternalElement(Document doc, ElementId id, GeomObjectType type,
                                      IList<Reference> refs, XYZ pickPoint, out int subelementKey)
    {
      //if we don't need to perform any extra actions - we can use this member but not the one above
      using (var hideDlg = new RvtExtWarnings.LazyFailureGatekeeper(doc))
      {
        // The key starts at -1, as in the curve-based overload, so failures report no subelement.
        subelementKey = -1;
        if (doc is null) return false;

        // Shortening, corner cut and beam cope work from the picked members alone. A weld, or any
        // other type, requires a valid Revit element id.
        bool completeRvtDataNeeded = !(type == GeomObjectType.Shortening || type == GeomObjectType.CornerCut || type == GeomObjectType.BeamCope);
        if (completeRvtDataNeeded && id == ElementId.InvalidElementId) return false;

        Element revitElem = null;
        if (completeRvtDataNeeded)
        {
          revitElem = doc.GetElement(id);
          if (revitElem is null)
          {
            SCAssert.Assert(false, "Revit element should not be null!");
            return false;
          }
        }

        // Each reference without a fabrication id has its element queued so data can be added
        // before the cut is built.
        List<Element> elementsWithoutFDID = new List<Element>();
        foreach (Reference member in refs)
        {
          if (member != null)
          {
            Guid uid = SteelElementProperties.GetFabricationUniqueID(doc, member);
            if (uid == Guid.Empty)
            {
              elementsWithoutFDID.Add(doc.GetElement(member.ElementId));
            }
          }
        }

        IList<ElementId> failedToAddFDData = FabricationDataHelper.AddFabricationData(doc, elementsWithoutFDID, false, false);
        if (failedToAddFDData != null && failedToAddFDData.Count > 0)
        {
          return false;
        }

        // As in the curve-based overload, every newly registered element must have steel
        // properties that report graphics; otherwise nothing is created.
        bool elementsHaveGraphics = true;
        foreach (Element parentElement in elementsWithoutFDID)
        {
          if (SteelElementProperties.GetSteelElementProperties(parentElement) is { } parentProperties)
          {
            elementsHaveGraphics &= parentProperties.HasGraphics;
          }
          else
          {
            elementsHaveGraphics = false;
          }
        }

        if (!elementsHaveGraphics)
        {
          return false;
        }

        // Create the new fabrication element and add it to the database
        try
        {
          SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
          if (attachments is not null)
          {
            // Ids are read a second time because the first pass ran before AddFabricationData.
            // Elements that had no id then have one now and must be included as parents.
            HashSet<Guid> parentUIDs = new HashSet<Guid>();
            foreach (Reference member in refs)
            {
              if (member != null)
              {
                Guid uid = SteelElementProperties.GetFabricationUniqueID(doc, member);
                if (Guid.Empty != uid)
                {
                  parentUIDs.Add(uid);
                }
              }
            }

            RvtExtLink link = attachments.RevitLink;
            Guid shapeUid = Guid.Empty;

            // A FabricationOnlyTransaction is used here instead of the FabricationTransaction used
            // by the curve-based overload.
            using (var trans = new FabricationOnlyTransaction(doc, false, true, true))
            {
              switch (type)
              {
                case GeomObjectType.Shortening:
                  FilerObject shortening = CreateShortening(doc, parentUIDs.ToList(), pickPoint);
                  if (null != shortening)
                  {
                    shapeUid = shortening.GetUniqueId();
                  }
                  break;

                case GeomObjectType.BeamCope:
                  FilerObject beamCope = CreateBeamCope(doc, revitElem, parentUIDs.ToList(), pickPoint);
                  if (null != beamCope)
                  {
                    shapeUid = beamCope.GetUniqueId();
                  }
                  break;

                case GeomObjectType.CornerCut:
                  FilerObject cornerCut = CreateCornerCut(doc, revitElem, parentUIDs.ToList(), pickPoint);
                  if (null != cornerCut)
                  {
                    shapeUid = cornerCut.GetUniqueId();
                  }
                  break;

                // A weld's result is not kept, so subelementKey stays -1 for welds.
                case GeomObjectType.Weld:
                  CreateWeld(doc, revitElem, parentUIDs.ToList(), pickPoint);
                  break;
              }
              trans.Commit();
            }

            if (Guid.Empty != shapeUid)
            {
              subelementKey = attachments.SubelementsInfo.GetRvtSubelementId(shapeUid);
              SCAssert.Assert(!(-1 == subelementKey), "No subelement key for nwely created subelement");
            }

            SteelModelDynamicUpdater.FabricationElementWillBeCreatedOrModified(doc, type, parentUIDs);
          }
        }
        catch (Exception)
        {
          // Any exception during creation makes the method return false. Warnings are not flushed
          // on this path.
          return false;
        }

        ISet<ElementId> steelElementsToBeRegenerated = RvtExtWarnings.FlushWarnings(doc);
        if (steelElementsToBeRegenerated.Count > 0)
        {
          Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(
            doc,
            steelElementsToBeRegenerated,
            new HashSet<ElementId>());
        }
        return true;
      }
    }

    /// <summary>
    /// Turns a detailed or custom connection handler into a joint-creation request on the attached
    /// document. It first validates the input members and adds fabrication data where it is
    /// missing. It then picks a fabrication id, registers the request and re-extends the input
    /// members. Any path that ends with bRet false posts ConnectionFailedWarning, except the
    /// custom-input check, which returns early with its own warning.
    /// </summary>
    internal static bool CreateJointFromSCH(Document doc, Element element, SteelAttDocument attachments, 
      List<ConnectionInputPoint> presetInputPoints, IFiler jointParams = null, ElementId typeId = default(ElementId))
    {
      bool bRet = false;
      // type should be StructuralConnectionHandler
      StructuralConnectionHandler connHandler = element as StructuralConnectionHandler;
      if (connHandler is not null)
      {
        //// perform checks if the element is detailed connection or custom connection            
        bool isDetailedConnection = connHandler.IsDetailed() || typeId != default(ElementId);

        var isCustomConnection = connHandler.IsCustom();

        if (isDetailedConnection || isCustomConnection)
        {
          RvtExtLink link = attachments.RevitLink;

          // If the handler already has steel properties and the link maps it to an external
          // handle, the joint already exists. The method then returns true without registering a
          // request or lengthening members.
          if (SteelElementProperties.GetSteelElementProperties(connHandler) is not null)
          {
            string existingHandle = link.GetExtHandle(connHandler.Id);
            if (!string.IsNullOrEmpty(existingHandle))
            {
              return true;
            }
          }

          IList<Reference> references = SteelConnectionUtil.GetInputMemberInfos(connHandler);
          // For custom connections, any null reference, missing element or concrete element
          // rejects the whole connection. The first bad input posts InvalidConnectionInputWarning
          // and returns at once.
          if (isCustomConnection)
          {
            foreach (Reference reference in references)
            {
              bool invalidInput = false;
              if (reference is not null)
              {
                var e1 = doc.GetElement(reference.ElementId);
                if (e1 is null || ElementSelection.IsConcreteObject(e1))
                  invalidInput = true;
              }
              else
                invalidInput = true;

              if (invalidInput)
              {
                RvtExtWarnings.PostWarning(doc, element.Id, RvtExtWarnings.InvalidConnectionInputWarning);
                return false;
              }
            }
          }

          if (CheckIfConnectionInputIsValid(connHandler))
          {
            //add fabrication data
            bool foundData = true;
            // Fabrication data is added for all input members, not only those lacking it, whenever
            // the handler's input is found to be without fabrication. Any failed element makes
            // foundData false.
            if (!CheckIfConnectionInputHasFabrication(attachments, connHandler))
            {
              List<Element> elementsWithoutFDID = references.Select(x => doc.GetElement(x.ElementId)).ToList();
              IList<ElementId> failedToAddFDData = FabricationDataHelper.AddFabricationData(doc, elementsWithoutFDID, false, true);
              foundData = !(failedToAddFDData is not null && failedToAddFDData.Count > 0);
            }

            bool createJoint = false;
            if (foundData)
            {
              List<Tuple<Guid, Point3d>> additionalPoints;
              // GetInputConnectionInfo decides whether the joint should be created and also fills
              // the extra points that are passed by ref into the change request.
              createJoint = GetInputConnectionInfo(attachments, connHandler, out additionalPoints);

              if (createJoint)
              {
                // create additional input points
                List<ConnectionInputPoint> inputPoints = null;
                if (presetInputPoints != null)
                {
                  // The presets are copied so the list handed by ref to the change request is not
                  // the caller's list.
                  inputPoints  = new List<ConnectionInputPoint>(presetInputPoints);
                }

                // create joint
                SteelAttDocument att
                     = SteelModelManager.Instance.GetAttachments(doc);

                if (att is not null)
                {
                  SteelElementProperties elementProperties = SteelElementProperties.GetSteelElementProperties(connHandler);
                  Guid fabId;
                  // An existing UniqueID is reused, and Guid.Empty is replaced by a new guid. When
                  // the handler has no properties yet, the new guid is attached and the result of
                  // AddToElement decides bRet. For example, a handler without properties whose
                  // AddToElement fails still registers the request, but the method returns false.
                  if (elementProperties is not null)
                  {
                    fabId = elementProperties.UniqueID;
                    if (Guid.Empty == fabId)
                    {
                      fabId = Guid.NewGuid();
                    }
                    bRet = true;
                  }
                  else
                  {
                    fabId = Guid.NewGuid();
                    bRet = SteelElementProperties.AddToElement(connHandler, fabId);
                  }
                  if (isCustomConnection)
                  {
                    // A custom joint is described by the handler's origin, its type family name
                    // and a saved template database, instead of a parameter filer.
                    Point3d origPont = Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ToPoint(connHandler.GetOrigin());
                    ChangeInfo_BasicChange req =
                        new ChangeInfo_CreateCustomJoint(fabId, CustomConnectionUtils.GetSCHTypeFamilyName(doc, connHandler.Id), CustomConnectionUtils.SaveUserConnectionTemplateDb(doc, connHandler.Id), ref additionalPoints, ref origPont, connHandler.Id);
                    att.RevitChanges.RegisterChange(req);
                  }
                  else
                  {
                    // The type is changed before any parameters are read, so that
                    // GetIFilerFromSCHType, when jointParams is null, reads the new type.
                    if (typeId != default(ElementId))
                    {
                      connHandler.ChangeTypeId(typeId);
                    }
                    if (jointParams is null)
                    {
                      jointParams = GetIFilerFromSCHType(doc, connHandler);
                    }
                    // A copy is passed by ref so the request cannot alter the caller's or the
                    // type's filer.
                    IFiler ifCopy = jointParams.GetCopy();
                    ChangeInfo_BasicChange req =
                          new ChangeInfo_CreateJoint(fabId, connHandler.GetConnectionRule(doc), ref ifCopy, ref additionalPoints, connHandler.Id, ref inputPoints);
                    att.RevitChanges.RegisterChange(req);
                  }
                  // The input members' ids are sent to the updater with StructConnection so it can
                  // track the members the new joint touches.
                  HashSet<Guid> referenceUIds = new HashSet<Guid>();
                  foreach (Reference reference in references)
                  {
                    if (reference != null)
                    {
                      Guid refUId = SteelElementProperties.GetFabricationUniqueID(doc, reference);
                      referenceUIds.Add(refUId);
                    }
                  }
                  SteelModelDynamicUpdater.FabricationElementWillBeCreatedOrModified(doc, GeomObjectType.StructConnection, referenceUIds);
                }
                else
                {
                  SCAssert.Assert(false, "There should be a Steel database atached.");
                }

                // when connection is created we extend parts that were shortened due to avoid clash issue so they can connect to reference beam properly
                if (FabricationOnlyTransaction.IsWriteTransactionStarted(doc))
                {
                  LengthenInputELements(doc, attachments, references);
                }
                else
                {
                  using (FabricationTransaction trans = new FabricationTransaction(doc, false, "edit element extension", true))
                  {
                    LengthenInputELements(doc, attachments, references);
                    trans.Commit();
                  }
                }
              } // create joint
            }
            else
            {
              RvtExtWarnings.PostWarning(doc, connHandler.Id, RvtExtWarnings.CouldNotAddFabricationDataToInputElements);
            }

          }
          else
          {
            RvtExtWarnings.PostWarning(doc, connHandler.Id, RvtExtWarnings.InvalidConnectionInputWarning);
          }
        }
        else
        {
          SCAssert.Assert(false, "Unrecognized type of connection. Should be either standard or custom.");
        }
      }
      else
      {
        SCAssert.Assert(false, "The input element is not a RvtStructuralConnectionHandler.");
      }

      // This single check covers the paths that leave bRet false without returning early, such as
      // missing fabrication data, a failed input check or createJoint being false.
      if (!bRet && connHandler is not null && ElementId.InvalidElementId != connHandler.Id)
      {
        RvtExtWarnings.PostWarning(doc, connHandler.Id, RvtExtWarnings.ConnectionFailedWarning);
      }

      return bRet;
    }

    /// <summary>
    /// Restores lengths that were shortened to avoid clashes: for each FamilyInstance input it
    /// computes the extension needed at each end and applies positive values to the Revit element.
    /// It then writes both values, converted to millimetres, as provisioned extensions on the
    /// matching StraightBeam.
    /// </summary>
    internal static void LengthenInputELements(Document doc, SteelAttDocument attachments, IList<Reference> inputInfos)
    {
      // Without attachments or a link there is no way to find the fabrication beams, so nothing is
      // changed.
      if (attachments == null)
      {
        return;
      }

      RvtExtLink link = attachments.RevitLink;
      if (link is null)
      {
        return;
      }

      List<Element> connInput = inputInfos.Select(x => doc.GetElement(x.ElementId)).ToList();
      foreach (var partElem in connInput)
      {
        // Only family instances are extended; any other input element is skipped.
        if (partElem is FamilyInstance)
        {
          double minExt = 0;
          double maxExt = 0;
          ShorteningUtilities.ComputeLengthenNeeds(doc, partElem, out minExt, out maxExt);
          // Only positive amounts are applied to the Revit element; zero or negative means that
          // end needs no change.
          if (minExt > 0)
          {
            ShorteningUtilities.ApplyExtension(doc, partElem, true, minExt);
          }
          if (maxExt > 0)
          {
            ShorteningUtilities.ApplyExtension(doc, partElem, false, maxExt);
          }

          // The beam is found through the link's external handle for the element; elements with no
          // matching StraightBeam keep only the Revit-side change.
          StraightBeam iFiler = FilerObject.GetFilerObjectByHandle(link.GetExtHandle(partElem.Id)) as StraightBeam;
          if (iFiler != null)
          {
            FamilyInstance fi = partElem as FamilyInstance;
            // The swap happens after the Revit extensions are applied, so it affects only the
            // fabrication beam's ends. For example, min 10 and max 0 on a reversed beam set the
            // fabrication end extension to 10 and the start extension to 0.
            if (ShorteningUtilities.ShouldReverseASBeamFakeExtensionEnd(fi))
            {
              var tempExt = minExt;
              minExt = maxExt;
              maxExt = tempExt;
            }
            // apply extensions
            iFiler.SetProvisionedExtension(true, GeometryConversion.ScaleToMM(minExt));
            iFiler.SetProvisionedExtension(false, GeometryConversion.ScaleToMM(maxExt));
          }
        }
      }
    }
  }
}
