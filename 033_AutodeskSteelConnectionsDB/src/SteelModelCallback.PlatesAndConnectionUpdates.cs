using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADLink.Geometry;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnectionsDB.RevitToAdSync;
using Autodesk.AdvanceSteel.Profiles.SteelDwgServices;
#if ADS2026
using Autodesk.SteelConnections.ASDynamicProfiles;
#endif
using Plane = Autodesk.AdvanceSteel.Geometry.Plane;

namespace Autodesk.SteelConnectionsDB
{
    internal partial class SteelModelCallback : ISteelModelCallback
    {
        void ModifyPlate(Document doc, Materials.DefaultsProvider provider, Guid extObjectGuid, CurveArray curves, XYZ normal)
        {
            FilerObject rgbObj = null;

            SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (null == steelAttDoc) { return; }

            ElementId elemId = steelAttDoc.RevitLink.GetRevitId(extObjectGuid);
            Element element = doc.GetElement(elemId);
            if (null == element)
            {
                var id = Utils.SteelModelUtilities.GetParentForSubelement(doc, extObjectGuid);
                element = doc.GetElement(id);
            }

            SCAssert.Assert(null != element, "Null revit element when modifying external object.");

            if (extObjectGuid != Guid.Empty)
            {
                rgbObj = SteelModelManager.Instance.GetASObject(doc, extObjectGuid);
            }

            SCAssert.Assert(rgbObj != null, "Null FilerObject when modifying external object.");

            Polyline3d polyline = GeometryConversion.ToPolyline(curves, true);
            Plate plate = rgbObj as Plate;
            var identityMtx = new Matrix3d();
            var currentContour = plate.GetOuterContour(identityMtx, asExpandedBoundary: false, asBoundaryConnected: false, contextId: BodyContext.eBodyContext.Modeling);
            if (currentContour.IsEqualTo(polyline, new Tol(0.0001, 0.0001)))
            {
                return; //Same, skip updating contour and plate thickness
            }


            double dist = plate.DefinitionPlane.GetSignedDistanceTo(polyline.Vertices[0]);
            if (!HelperMethods.ISEQUAL(dist, 0.0))
            {
                Vector3d vec = plate.PlateNormal * dist;

                plate.TransformBy(Matrix3d.GetTranslation(vec));
            }

            IEnumerable<ObjectId> outsideIds = null;
            IEnumerable<ObjectId> insideIds = null;
            var userConn = plate.DrivingPassiveConstructionObject as UserDefinedConnectionInstance;
            if (null != userConn)
            {
                // We want to avoid the UserConToBeDeleted failure message in the transaction scope done by RevitExtensions
                using var keepConnScref = new ScopedReset<bool>(() => userConn.DeleteRuleOnDeleteDriven,
                                                                (value) => userConn.DeleteRuleOnDeleteDriven = value,
                                                                false);
                plate.SetOuterContour(polyline, out outsideIds, out insideIds);
                userConn.ExcludeObjectsFromConnection(outsideIds);
                userConn.IncludeObjectsInConnection(insideIds);
            }
            else
            {
                plate.SetOuterContour(polyline, out outsideIds, out insideIds);
            }

            bool bModifiersReplaced = false;

            foreach (ObjectId objId in outsideIds)
            {
                FilerObject objFiler = DatabaseManager.Open(objId);
                if (null != objFiler)
                {
                    objFiler.DelFromDb();
                }

                bModifiersReplaced = true;
            }

            if (bModifiersReplaced)
            {
                var message = new FailureMessage(RvtExtWarnings.ModifiersOutsideWereDeletedWarning);
                message.SetFailingElement(element.Id);
                doc.PostFailure(message);
            }

            var rvtSteelElem = SteelElementProperties.GetSteelElementProperties(element);
            if (null != rvtSteelElem)
            {
                rvtSteelElem.SetChanged(SteelElementRegenChangeType.Revit);
                rvtSteelElem.SetChanged(SteelElementRegenChangeType.Application);
            }
        }
        Plate CreatePlate(Document doc, Materials.DefaultsProvider provider, Element rvtElemenet, CurveArray curves, XYZ normal)
        {
            SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (null == steelAttDoc) { return null; }

            Polyline3d polyline = GeometryConversion.ToPolyline(curves, true);

            Plane plane = new Plane(polyline.Vertices[0], GeometryConversion.ToVector(normal));

            FilerObject objFiler = new Plate(plane, plane.Origin);
            objFiler.WriteToDb();

            Plate plate = objFiler as Plate;
            plate.SetOuterContour(polyline, out IEnumerable<ObjectId> outsideIds, out IEnumerable<ObjectId> insideIds);

            bool bModifiersReplaced = false;
            foreach (ObjectId objId in outsideIds)
            {
                FilerObject outObj = DatabaseManager.Open(objId);
                if (null != outObj)
                {
                    outObj.DelFromDb();
                }
                bModifiersReplaced = true;
            }

            if (bModifiersReplaced)
            {
                var message = new FailureMessage(RvtExtWarnings.ModifiersOutsideWereDeletedWarning);
                message.SetFailingElement(rvtElemenet.Id);
                doc.PostFailure(message);
            }

            if (null != provider)
            {
                SteelProxyElement steelProxyElement = rvtElemenet as SteelProxyElement;
                if (null != steelProxyElement)
                {
                    SteelModelManager.GetAssociatedObjectType(plate, out GeomObjectType geomType);
                    ElementId matId = provider.GetDefaultMaterialId(geomType);
                    if (matId != ElementId.InvalidElementId)
                    {
                        string stringMaterial = HelperMethods.GetMaterialForASElement(matId, doc, bGrade: true);
                        plate.Material = stringMaterial;
                    }
                }
            }
            SteelElementProperties.AddToElement(rvtElemenet, plate.GetUniqueId(), true);
            return plate;
        }

        PlateContourNotch CreatePlateContourNotch(Document doc, CurveArray curves, Element element, Guid parentGuid)
        {
            PlateContourNotch retObj = null;
            bool bEditWarning = false;

            SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (steelAttDoc != null && parentGuid != Guid.Empty)
            {
                FilerObject parentObj = SteelModelManager.Instance.GetASObject(doc, parentGuid);
                if ((null != parentObj) && parentObj.IsKindOf(FilerObject.eObjectType.kPlate))
                {
                    Plate plate = parentObj as Plate;
                    Polyline3d polyline = GeometryConversion.ToPolyline(curves, true);

                    // check intersection between cut contour and plate
                    if (0 < polyline.VertexCount)
                    {
                        plate.GetBaseContourPolygon(1.0, out var plateContour);

                        // project contours to cut base plane
                        // for technical reasons the contour coming from revit are in a plane not aligned to cut contour
                        plateContour.Project(new Plane(polyline.Vertices[0], polyline.PolyNormal), polyline.PolyNormal);
                        plateContour.IntersectWith(polyline, out var intersectPts);

                        bEditWarning = (0 != intersectPts.Length) || plateContour.IsDisjointInside(polyline);
                        
                        var notch = new PlateContourNotch(plate, 0, polyline, polyline.Normal, polyline.Normal.GetPerpVector());
                        plate.AddFeature(notch);
                        retObj = notch;

                        ElementId revitId = ElementId.InvalidElementId;
                        if (element != null)
                        {
                            revitId = element.Id;
                        }
                        else
                        {
                            revitId = steelAttDoc.RevitLink.GetRevitId(parentGuid);
                        }

                        if (!bEditWarning && revitId != ElementId.InvalidElementId)
                        {
                            FailureMessage failureMessage = new FailureMessage(RvtExtWarnings.InvalidContourCut_Error);
                            failureMessage.SetFailingElement(revitId);
                            doc.PostFailure(failureMessage);
                        }
                    }
                }
            }

            return retObj;
        }

        static public BeamMultiContourNotch CreateBeamMultiContourNotch(Document doc, CurveArray curves, Guid parentGuid)
        {
            BeamMultiContourNotch retObj = null;

            SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (steelAttDoc != null && parentGuid != Guid.Empty)
            {
                FilerObject parentObj = SteelModelManager.Instance.GetASObject(doc, parentGuid);
                if ((null != parentObj) && parentObj.IsKindOf(FilerObject.eObjectType.kBeam))
                {
                    Beam beam = parentObj as Beam;

                    Polyline3d polyline = GeometryConversion.ToPolyline(curves, true);

                    Point3d sysLineClosestPoint = beam.GetClosestPointToSystemline(polyline.Vertices[0]);
                    double distStart = sysLineClosestPoint.DistanceTo(beam.GetPointAtStart());
                    double distEnd = sysLineClosestPoint.DistanceTo(beam.GetPointAtEnd());

                    Beam.eEnd cutStartEnd = distStart > distEnd ? Beam.eEnd.kEnd : Beam.eEnd.kStart;

                    var notch = new BeamMultiContourNotch(beam, 
                                                          cutStartEnd,
                                                          polyline, 
                                                          polyline.Normal, 
                                                          polyline.Normal.GetPerpVector());

                    beam.AddFeature(notch);
                    retObj = notch;
                }
            }
            
            return retObj;
        }

        internal static void RefreshElements(Document doc)
        {
            SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (steelAttDoc != null && SteelModelSyncState.HasStateFor(doc))
            {
                SteelModelSyncState syncState = SteelModelSyncState.Instance(doc);
                RvtExtLink rel = steelAttDoc.RevitLink;
                if (rel != null)
                {
                    var elementsToRefresh = new HashSet<ElementId>();
                    elementsToRefresh.UnionWith(syncState.GetElementIdsRequiringRefresh().Select((guid) => rel.GetRevitId(guid))
                                                                                         .Where(eId => eId != ElementId.InvalidElementId));

                    elementsToRefresh.UnionWith(syncState.GetConnectionIdsRequiringRefresh());

                    foreach (var elementId in elementsToRefresh)
                    {
                        var element = doc.GetElement(elementId);
                        if (null != element)
                        {
                            var props = SteelElementProperties.GetSteelElementProperties(element);
                            if (null != props)
                            {
                                props.SetChanged(SteelElementRegenChangeType.Geometry);
                            }
                        }
                    }

                    syncState.ClearElementsRequiringRefresh();
                }
            }
        }

        // From ISteelModelCallback
        /// <summary>
        /// Add a known connection id to the state. It will be refreshed later on.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="connId"></param>
        public bool AddConnectionIdRequiringRefresh(Document doc, ElementId connId)
        {
            bool bAddedElement = false;
            SteelModelSyncState syncState = SteelModelSyncState.Instance(doc);
            if (syncState != null)
            {
                bAddedElement = syncState.AddConnectionIdRequiringRefresh(connId);
            }
            return bAddedElement;
        }

        // From ISteelModelCallback
        /// <summary>
        /// Check if an element is an input element for a detailed connection
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="id"></param>
        public bool IsInputElementForADetailedConnection(Document doc, ElementId id)
        {
            bool bRet = false;

            SteelAttDocument steelAttDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (null != steelAttDoc)
            {
                RvtExtLink rel = steelAttDoc.RevitLink;
                if (null != rel)
                {
                    using (new FabricationReadOnlyTransaction(doc))
                    {
                        ObjectId syId = null;
                        string strHanSystemLine = rel.GetExtHandle(id);
                        if (!string.IsNullOrWhiteSpace(strHanSystemLine))
                        {
                            syId = steelAttDoc.Db.getObjectIdFromHandle(strHanSystemLine);
                        }

                        if (syId != null)
                        {
                            ActiveConstructionElement objDriving = DatabaseManager.Open(syId) as ActiveConstructionElement;
                            if (null != objDriving)
                            {
                                for (int i = 0; i < objDriving.NumberOfDrivenConObj && !bRet; i++)
                                {
                                    UserAutoConstructionObject objDriven = objDriving.GetDrivenConObj(i) as UserAutoConstructionObject;
                                    if (null != objDriven)
                                    {
                                        bRet = true; // Found a user connection.
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bRet;
        }

        // From ISteelModelCallback
        public bool CreateUserConnectionTemplate(Document doc,
                                                 ElementId connectionId,
                                                 IList<Reference> drivenMembers,
                                                 IList<Reference> removedMembers,
                                                 bool creationMode,
                                                 out IntPtr templateData,
                                                 out int nTemplateDataSize,
                                                 out string templateHash,
                                                 out System.Guid templateUniqueId,
                                                 out IList<int> rejectedDrivenMembersPos)
        {
            using var ignoreSteelWarnings = new RvtExtWarnings.LazyFailureGatekeeper(doc);
            templateData = IntPtr.Zero;
            nTemplateDataSize = 0;
            templateHash = string.Empty;
            templateUniqueId = Guid.Empty;
            rejectedDrivenMembersPos = new List<int>();

            if (doc == null || connectionId == ElementId.InvalidElementId)
            {
               return false;
            }

            IList<ElementId> listIDs = Utils.FabricationDataHelper.AddFabricationData(doc);
            if ((listIDs != null) && (listIDs.Count > 0))
            {
               return false;
            }

            bool bDone = false;
            try
            {
                SteelAttDocument externalModel = SteelModelManager.Instance.GetAttachments(doc);
                if (externalModel != null)
                {
                    Element elem = doc.GetElement(connectionId);
                    SCAssert.Assert(elem is StructuralConnectionHandler, "The connection is not a valid StructuralConnectionHandler element !");
                    StructuralConnectionHandler connect = elem as StructuralConnectionHandler;
                    if (connect != null)
                    {
                        StructuralConnectionHandlerType connType = doc.GetElement(elem.GetTypeId()) as StructuralConnectionHandlerType;
                        if (null != connType)
                        {
                            IList<Reference> inputMemberInfos = SteelConnectionUtil.GetInputMemberInfos(connect);
                            if (!CustomConnectionUtils.EnsureFabricationData(doc, drivenMembers, true))
                            {
                               return false;
                            }
                            if (!CustomConnectionUtils.EnsureFabricationData(doc, inputMemberInfos, false))
                            {
                               return false;
                            }

                            // Tasks prevent sync
                            if (externalModel.Tasks.Any())
                            {
                               FailureMessage failureMessage = new FailureMessage(BuiltInFailures.SteelElementFailures.SteelElementTaskNotFinished);
                               doc.PostFailure(failureMessage);
                               return false;
                            }

                            if (!CustomConnectionUtils.CheckComponentsForExternalDependencies(doc, externalModel, connect, inputMemberInfos, drivenMembers, removedMembers))
                            {
                               FailureMessage failureMessage = new FailureMessage(BuiltInFailures.StructuralCustomConnectionFailures.StructuralCustomConnectionComponentsRelationship);
                               failureMessage.SetFailingElement(connectionId);
                               doc.PostFailure(failureMessage);
                               return false;
                            }

                            Guid templateUid = Guid.Empty;
                            connType.GetCustomConnectionTemplateUniqueId(ref templateUid);

                            using (FabricationOnlyTransaction trans = new FabricationOnlyTransaction(doc))
                            {
                                CustomTemplateInfo ctplInfo = null;
                                bDone = CustomConnectionUtils.CreateASUserConnTemplateFromRvtSCH(doc, 
                                                                                                 connect, 
                                                                                                 drivenMembers.ToList(), 
                                                                                                 removedMembers.ToList(), 
                                                                                                 externalModel, 
                                                                                                 creationMode, 
                                                                                                 out ctplInfo, 
                                                                                                 out rejectedDrivenMembersPos);
                                if ((null != ctplInfo) && (null != ctplInfo._binaryData))
                                {
                                    templateData = Autodesk.SteelConnections.ASRvtGeomConversions.MarshalBufferManager.Bytes2Buffer(ctplInfo._binaryData);
                                    nTemplateDataSize = ctplInfo._binaryData.Length;
                                    templateHash = ctplInfo._hash;
                                    templateUniqueId = ctplInfo._uid;
                                    externalModel.CustomConnectionTemplateUids.Add(templateUniqueId);
                                }
                                else
                                {
                                    bDone = false;
                                }

                                trans.Commit();
                            }

                            if (bDone && Guid.Empty != templateUid)
                            {
                                CustomConnectionUtils.cleanupDbAndFile(externalModel, templateUid);
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                SCAssert.Assert(false, "CreateUserConnectionTemplate error", err);
                return false;
            }

            return bDone;
        }


        // From ISteelModelCallback
        public void FreeBuffer(IntPtr buffer)
        {
            if (buffer != IntPtr.Zero)
            {
               MarshalBufferManager.Free(buffer);
            }
        }

        // From ISteelModelCallback
        public void ExecuteDelayedTask(Document doc)
        {
            SteelModelManager.Instance.ExecuteDelayedTask(doc);
        }

        public void ExecuteConnectionUpdate(Document doc, string strUid, string strUpdateData)
        {
            SteelAttDocument attachDoc = SteelModelManager.Instance.GetAttachments(doc);
            if (attachDoc != null)
            {
                ElementId connElementid = ElementId.InvalidElementId;
                Guid updateUid = attachDoc.ConnectionBeingEditedNow;
                if (Guid.Empty == attachDoc.ConnectionBeingEditedNow)
                {
                    if (ElementId.TryParse(strUid, out connElementid) && (ElementId.InvalidElementId != connElementid))
                    {
                        Element connElement = doc.GetElement(connElementid);
                        if (null != connElement)
                        {
                            updateUid = attachDoc.RevitLink.GetExtUniqueId(connElementid);
                        }
                    }
                }
                else
                {
                    Guid ownerGuid = attachDoc.SubelementsInfo.GetMainElement(updateUid);
                    connElementid = attachDoc.RevitLink.GetRevitId(ownerGuid);
                }

                if (connElementid != ElementId.InvalidElementId && updateUid != Guid.Empty)
                {
                    MemoryFiler asMemFiler = null;
                    using (new FabricationReadOnlyTransaction(doc))
                    {
                        FilerObject rgbObj = SteelModelManager.Instance.GetASObject(doc, updateUid);
                        if (null != rgbObj)
                        {
                            UserAutoConstructionObject userConnObj = rgbObj as UserAutoConstructionObject;
                            if (null != userConnObj)
                            {
                                asMemFiler = new MemoryFiler();
                                using (IFiler asFiler = userConnObj.Save())
                                {
                                    asMemFiler.UpdateFrom(asFiler);
                                }
                            }
                        }
                    }

                    if ((asMemFiler != null) && asMemFiler.SetChanges(strUpdateData))
                    {
                        Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().ConnectionUpdateRequested(doc, connElementid.ToString(), asMemFiler.GetChanges());

                        ChangeInfo_BasicChange chgInfo = new ChangeInfo_JointDialogChange(updateUid, ref asMemFiler);

                        var reason = AstCrtlDb.Instance.readUPS_PRP(120631);

                        Utils.SteelModelUtilities.StartAndCommit(doc,
                                                                     reason,
                                                                     delegate
                                                                     {
                                                                         var connElement = doc.GetElement(connElementid);
                                                                         if (null != connElement)
                                                                         {
                                                                             var props = SteelElementProperties.GetSteelElementProperties(connElement);
                                                                             if (null != props)
                                                                             {
                                                                                 props.SetChanged(SteelElementRegenChangeType.Revit);
                                                                                 props.SetChanged(SteelElementRegenChangeType.Application);
                                                                             }
                                                                             ChangesFromRvt.RegisterOrApplyJointDlgChange(doc, chgInfo);
                                                                         }
                                                                         else
                                                                         {
                                                                             SCAssert.Assert(false, "We should have a valid connection here");
                                                                         }

                                                                         return true;
                                                                     },
                                                                     null);
                    }
                }
            }
        }

        public bool IsAnyTaskInProgress(Document document)
        {
            return Utils.SteelModelUtilities.IsAnyTaskInProgress(document);
        }

       public void OnCopyElements(Document sourceDoc, ISet<ElementId> arrIdsCopied, Guid cutId)
       {
          CopyPasteManagerEx.Instance.OnCopyElements(sourceDoc, arrIdsCopied, cutId);
       }

       public void InitializeTargetDoc(Document targetDoc, Guid cutId)
       {
          CopyPasteManagerEx.Instance.BeforePasteElements(targetDoc, cutId);
       }

       public void OnPasteElements(Document targetDoc, Guid cutId, IDictionary<ElementId, ElementId> idsMap)
       {          
           CopyPasteManagerEx.Instance.OnPasteElements(targetDoc, cutId, idsMap);
       }

        public bool SetForceSyncExecution(Document doc, bool bNewVal)
        {
            SteelModelSyncState syncState = SteelModelSyncState.GetState(doc);
            if (null != syncState)
            {
                if (bNewVal != syncState.ForceSyncExecution)
                {
                    syncState.ForceSyncExecution = bNewVal;
                    return !bNewVal;
                }
            }
            return bNewVal;
        }

        public void LoadSteelEngine()
        {
            var instance = SteelDwgServices.Instance;
        }
    }
}
