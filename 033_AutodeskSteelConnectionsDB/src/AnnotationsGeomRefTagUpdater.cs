/*
 * Keeps dimension references on Revit steel beams valid when the beams' geometry is regenerated,
 * by mapping old face and edge ids to new ones. The constructor collects the annotated steel
 * elements and dimensions from the document. PrepareGraphicsForTagTransfer must then be called for
 * each beam to store its current fine and medium graphics in _beamGraphicEntries, keyed by Revit
 * id. ResetHistoryAndUpdateGraphicsTags runs inside one transaction: it regenerates graphics
 * through GetNewGraphicsAndResetHistory, builds old-to-new maps for each prepared entry, and
 * rewrites each dimension's geometry tags from those maps. Beams that were never prepared get no
 * map.
 */
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADAccess;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;

using System;
using System.Collections.Generic;
using System.Linq;

using SteelUtilsData = Autodesk.SteelConnectionsDB.Utils.SteelGraphicsUtilities;
using AsyncRvtDataSerializer = Autodesk.SteelConnectionsDB.Utils.AsyncRvtDataSerializer;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Holds one beam's graphics before and after regeneration. The Old lists come from
    /// PrepareGraphicsForTagTransfer; the New lists come from GetNewGraphicsAndResetHistory or
    /// GetNewMatchedGeomTagFromElem. MatchFacesAndEdges compares only the first object of each
    /// list.
    /// </summary>
    internal class BeamGraphicsEntry
    {
        public BeamGraphicsEntry(string strExtHnd)
        {
            _strExtHnd = strExtHnd;
        }

        /// <summary>
        /// Handle passed to FilerObject.GetFilerObjectByHandle to find the beam again; entries with
        /// a null or empty handle are skipped during matching.
        /// </summary>
        public string _strExtHnd;

        public ElementId _idBeam;

        /// <summary>
        /// Captured before regeneration. A null list makes matching skip that level of detail.
        /// </summary>
        public IList<GeometryObject> _OldFineGrep;
        public IList<GeometryObject> _OldMediumGrep;

        /// <summary>
        /// Set after regeneration. GetNewMatchedGeomTagFromElem overwrites _NewFineGrep with solids
        /// read from the Revit element itself.
        /// </summary>
        public IList<GeometryObject> _NewFineGrep;
        public IList<GeometryObject> _NewMediumGrep;
    }

    /// <summary>
    /// Resets the filer object's body cache when created, and once more on Dispose or, if Dispose
    /// was never called, in the finalizer. Nulling the field stops a second reset from running.
    /// </summary>
    internal class FilerObjectSafeCacheReset : IDisposable
    {
        public FilerObjectSafeCacheReset(FilerObject filerObject)
        {
            _filerObject = filerObject;
            _filerObject.ResetBodyCache();
        }

        ~FilerObjectSafeCacheReset()
        {
            if (_filerObject != null)
            {
                _filerObject.ResetBodyCache();
                _filerObject = null;
            }
        }

        public void Dispose()
        {
            if (_filerObject != null)
            {
                _filerObject.ResetBodyCache();
                _filerObject = null;
            }
        }

        private FilerObject _filerObject;
    }

    public class AnnotationsGeomRefTagUpdater
    {
        #region annotations of steel elements references tags updating
        public AnnotationsGeomRefTagUpdater(Autodesk.Revit.DB.Document doc)
        {
            _dimsAndRefTypes = new Dictionary<ElementId, int>();
            _steelAnnotatedElems = new HashSet<ElementId>();
            _elementsWithDimsToTransfer = new HashSet<ElementId>();
            _beamGraphicEntries = new Dictionary<ElementId, BeamGraphicsEntry>();
            _doc = doc;

            // The three collections are filled from the document only here, so later changes to
            // the document are not reflected in them.
            ReferenceUtils.GetAnnotatedSteelFabElemsFromDoc(doc, ref _dimsAndRefTypes, ref _steelAnnotatedElems, ref _elementsWithDimsToTransfer);
        }

        public ISet<ElementId> SteelAnnotatedElems { get { return _steelAnnotatedElems; } }
        #endregion

        #region private data
        private Document _doc;
        #region Elements In Document data
        /// <summary>
        /// Maps a dimension id to its reference type; the value is compared with
        /// ReferenceUtils.ReferenceType.Start when tags are updated.
        /// </summary>
        IDictionary<ElementId, int> _dimsAndRefTypes;
        private ISet<ElementId> _steelAnnotatedElems;
        /// <summary>
        /// Elements that MakeDimensionRefsLazy visits.
        /// </summary>
        private ISet<ElementId> _elementsWithDimsToTransfer;
        /// <summary>
        /// Prepared beams keyed by Revit id, added only by PrepareGraphicsForTagTransfer.
        /// </summary>
        private Dictionary<ElementId, BeamGraphicsEntry> _beamGraphicEntries;
        #endregion 
        #endregion

        #region publish methods
        /// <summary>
        /// Stores a beam's current graphics before regeneration. A handle that resolves to nothing
        /// or to a non-Beam object returns without adding an entry.
        /// </summary>
        public void PrepareGraphicsForTagTransfer(string strExtHandle, ElementId id)
        {
            BeamGraphicsEntry beamGraphics = new BeamGraphicsEntry(strExtHandle);
            FilerObject fObject = FilerObject.GetFilerObjectByHandle(strExtHandle);
            if (fObject == null || !(fObject is Beam))
            {
                return;
            }

            Utils.GraphicsGenerationDataHistory graphicsHistory = Autodesk.SteelConnectionsDB.Utils.AsyncRvtDataSerializer.LoadGraphicalData(fObject);

            IList<GeometryObject> beamSections = null;

            Transform beamTrasf = null;
            // The scope receives a new ExternalElementResolverImpl and a callback that passes it
            // to AtomicElement.RegisterExternalResolver. The scope is disposed after the graphics
            // are read and the entry is stored.
            using (ScopedReset<ExternalElementResolverImpl> resolverCleanup = new ScopedReset
                <ExternalElementResolverImpl>(new ExternalElementResolverImpl(),
                (ExternalElementResolverImpl val) =>
                {
                    AtomicElement.RegisterExternalResolver(val); 
                },
                    null))
            {
                // The body cache is reset when this block starts and again when it ends, so the
                // reset brackets the GetGraphics call.
                using (FilerObjectSafeCacheReset FilerObjectSafeCacheReset = new FilerObjectSafeCacheReset(fObject))
                {
                    SteelUtilsData.GetGraphics(_doc, fObject,
                        out beamGraphics._OldFineGrep,
                        out beamGraphics._OldMediumGrep,
                        out beamSections,
                        out beamTrasf, graphicsHistory, true, false);

                    // Preparing the same Revit id twice throws ArgumentException here, and nothing
                    // in this method catches it.
                    _beamGraphicEntries.Add(id, beamGraphics);
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Fills the face map and the edge map by comparing the first old object with the first new
        /// object for one level of detail: 0 means fine, any other value means medium. Each old
        /// face or edge takes the first new one that matches, then stops searching. The maps are
        /// filled as matches are found, so after an exception, such as a first item that is not a
        /// Solid, they keep the pairs found so far.
        /// </summary>
        private void MatchFacesAndEdges(BeamGraphicsEntry inputObject,
                                        Dictionary<int, int> oldToNewFacesIndexes,
                                        Dictionary<int, int> oldToNewEdgesIndexes,
                                        int LoD)
        {
            try
            {
                Autodesk.Revit.DB.Solid oldGeomSolid = null;
                Autodesk.Revit.DB.Solid newGemoSolid = null;
                if (LoD == 0)
                {
                    if (inputObject._OldFineGrep != null && inputObject._OldFineGrep.Count > 0)
                    {
                        oldGeomSolid = (Autodesk.Revit.DB.Solid)inputObject._OldFineGrep.First();
                    }

                    if (inputObject._NewFineGrep != null && inputObject._NewFineGrep.Count > 0)
                    {
                        newGemoSolid = (Autodesk.Revit.DB.Solid)inputObject._NewFineGrep.First();
                    }
                }
                else
                {
                    if (inputObject._OldMediumGrep != null && inputObject._OldMediumGrep.Count > 0)
                    {
                        oldGeomSolid = (Autodesk.Revit.DB.Solid)inputObject._OldMediumGrep.First();
                    }

                    if (inputObject._NewMediumGrep != null && inputObject._NewMediumGrep.Count > 0)
                    {
                        newGemoSolid = (Autodesk.Revit.DB.Solid)inputObject._NewMediumGrep.First();
                    }
                }

                // If either side has no graphics at this level of detail, both maps stay empty.
                if (oldGeomSolid != null && newGemoSolid != null)
                {
                    // search faces
                    FaceArray oldFaces = oldGeomSolid.Faces;
                    FaceArray newFaces = newGemoSolid.Faces;

                    for (int i = 0; i < oldFaces.Size; ++i)
                    {
                        Face currentFace = oldFaces[i];

                        bool isCurrentFaceNotPlanar = !(currentFace is Autodesk.Revit.DB.PlanarFace);

                        for (int j = 0; j < newFaces.Size; ++j)
                        {
                            Face targetFace = newFaces[j];

                            bool isTargetFaceNotPlanar = !(targetFace is Autodesk.Revit.DB.PlanarFace);

                            // Planar faces can only match planar faces, and curved faces only
                            // curved ones.
                            if (isCurrentFaceNotPlanar != isTargetFaceNotPlanar) continue;

                            bool areFacesMatching = false;

                            if (!isCurrentFaceNotPlanar) // use coplanar test
                            {
                                // Planar faces match when their planes coincide within 0.001;
                                // their outlines are not compared. So two different old faces on
                                // one plane both map to whichever new face on that plane comes
                                // first.
                                areFacesMatching = AreFacesCoplanar(currentFace as Autodesk.Revit.DB.PlanarFace,
                                                                    targetFace as Autodesk.Revit.DB.PlanarFace);
                            }
                            else
                            {
                                Surface currentfaceSurface = currentFace.GetSurface();
                                Surface targetFaceSurface = targetFace.GetSurface();

                                // Curved faces match when their underlying surfaces are
                                // coincident.
                                areFacesMatching = currentfaceSurface.IsCoincidentWith(targetFaceSurface);
                            }

                            if (areFacesMatching)
                            {
                                // If an old face id repeats, Add throws. The catch block then
                                // reports it and ends all further matching, including edges.
                                oldToNewFacesIndexes.Add(currentFace.Id, targetFace.Id);
                                break;
                            }
                        }

                    }

                    // search for edges

                    EdgeArray oldEdges = oldGeomSolid.Edges;
                    EdgeArray newEdgesArray = newGemoSolid.Edges;
                    for (int i = 0; i < oldEdges.Size; ++i)
                    {
                        Edge currentEdge = oldEdges[i];
                        for (int j = 0; j < newEdgesArray.Size; ++j)
                        {
                            Edge targetEdge = newEdgesArray[j];

                            // Each old edge maps to the first new edge with the same end points.
                            if (EdgesAreAlmostEqual(currentEdge, targetEdge))
                            {
                                oldToNewEdgesIndexes.Add(currentEdge.Id, targetEdge.Id);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(true, e);
            }
        }
        #region helpers
        /// <summary>
        /// Two edges match when their end points coincide in the same or reversed order:
        /// (0,0,0)-(1,0,0) matches (1,0,0)-(0,0,0). The curve between the ends is not compared, so
        /// a line and an arc with equal ends also match.
        /// </summary>
        private static bool EdgesAreAlmostEqual(Edge edge1, Edge edge2)
        {
            Autodesk.Revit.DB.Curve edge1Curve = edge1.AsCurve();
            Autodesk.Revit.DB.Curve edge2Curve = edge2.AsCurve();

            // Point at parameter start
            Autodesk.Revit.DB.XYZ ce_Start = edge1Curve.GetEndPoint(0);
            // Point at parameter end
            Autodesk.Revit.DB.XYZ ce_End = edge1Curve.GetEndPoint(1);

            Autodesk.Revit.DB.XYZ de_Start = edge2Curve.GetEndPoint(0);
            Autodesk.Revit.DB.XYZ de_End = edge2Curve.GetEndPoint(1);

            bool isSimilar = ((ce_Start.IsAlmostEqualTo(de_Start) && ce_End.IsAlmostEqualTo(de_End)) ||
                    (ce_Start.IsAlmostEqualTo(de_End) && ce_End.IsAlmostEqualTo(de_Start)));

            
            return isSimilar;
        }

        /// <summary>
        /// Tests whether two planar faces lie on one plane. The normals must be parallel within
        /// 0.001, and the offset between the origins along the first normal must be at most 0.001.
        /// With normals (0,0,1), origins (0,0,0) and (4,2,0.0005) give 0.0005, so the faces are
        /// coplanar; origin (0,0,0.01) gives 0.01, so they are not.
        /// </summary>
        private static bool AreFacesCoplanar(PlanarFace faceFirst, PlanarFace faceSecond)
        {
            var faceFirstNormal = faceFirst.FaceNormal;
            var faceFirstOrigin = faceFirst.Origin;

            var faceSecondNormal = faceSecond.FaceNormal;
            var faceSecondOrigin = faceSecond.Origin;

            if (!GeometryConversion.IsParallelTo(faceFirstNormal, faceSecondNormal, 0.001)) return false;

            var vectorBetweenOrigin = (faceFirstOrigin - faceSecondOrigin);
            // DotProduct will be a number representing the distance between the planes times the cosine of an angle, but since
            // the angle will always be 0 degrees, the result will just be the distance
            var absDistanceBetweenPlanes = Math.Abs(faceFirstNormal.DotProduct(vectorBetweenOrigin));

            if (absDistanceBetweenPlanes > 0.001) return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Flattens a geometry element into its solids that have at least one face, recursing into
        /// GeometryInstance content. Other objects and faceless solids are dropped, and a null
        /// element gives an empty list.
        /// </summary>
        private List<GeometryObject> GetSolids(GeometryElement geomElem)
        {
            List<GeometryObject> retValue = new List<GeometryObject>();
            if (geomElem != null)
            {
                foreach(GeometryObject geomObject in geomElem)
                {
                    Autodesk.Revit.DB.Solid geomSolid = geomObject as Autodesk.Revit.DB.Solid;
                    if (null != geomSolid && geomSolid.Faces.Size > 0)
                    {
                        retValue.Add((Autodesk.Revit.DB.Solid)geomObject);
                    }
                    else
                    {
                        GeometryInstance geoInstance = geomObject as GeometryInstance;
                        if (null != geoInstance)
                        {
                            var instanceGeometryElement = geoInstance.GetInstanceGeometry();
                            if (null != instanceGeometryElement)
                            {
                                retValue.AddRange(GetSolids(instanceGeometryElement));
                            }
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Maps one old geometry tag of a Revit element to its new tag, using the element's current
        /// fine-detail Revit geometry as the new graphics. Only fine faces and edges are matched;
        /// the medium maps stay empty. Returns -1 when there is no document, no element, no
        /// prepared entry with old fine graphics and a handle, or no match data. Otherwise the
        /// result is whatever GetNewTagForOldId returns.
        /// </summary>
        public int GetNewMatchedGeomTagFromElem(ElementId idElem, int nOldGeomTag)
        {
            if (_doc == null) return -1;

            Autodesk.Revit.DB.Element element = _doc.GetElement(idElem);
            if (element != null)
            {
                List<BeamMatchedTags> lstTags = new List<BeamMatchedTags>();
                var options = new Options() { DetailLevel = ViewDetailLevel.Fine };
                // Entries are keyed by ElementId, so this yields at most one entry and lstTags
                // ends with zero or one item.
                foreach (var inputObject in _beamGraphicEntries.Where(entry => entry.Key == idElem).Select(entry => entry.Value))
                {
                    if (inputObject._OldFineGrep != null
                            && !String.IsNullOrEmpty(inputObject._strExtHnd))
                    {
                        var geomElem = element.get_Geometry(options);
                        // Replaces any new fine graphics that GetNewGraphicsAndResetHistory stored
                        // for this entry.
                        inputObject._NewFineGrep = GetSolids(geomElem);

                        Dictionary<int, int> oldToNewFacesIndexes = new Dictionary<int, int>();
                        Dictionary<int, int> oldToNewEdgesIndexes = new Dictionary<int, int>();

                        Dictionary<int, int> OldToNewMediumFacesIndexes = new Dictionary<int, int>();
                        Dictionary<int, int> OldToNewMediumEdgesIndexes = new Dictionary<int, int>();

                        if (inputObject._OldFineGrep != null && inputObject._NewFineGrep != null)
                        {
                            MatchFacesAndEdges(inputObject, oldToNewFacesIndexes, oldToNewEdgesIndexes, 0);
                        }

                        BeamMatchedTags tagsForEntry = new BeamMatchedTags(oldToNewEdgesIndexes, oldToNewFacesIndexes, OldToNewMediumEdgesIndexes, OldToNewMediumFacesIndexes);
                        if (tagsForEntry.HasData())
                            lstTags.Add(tagsForEntry);
                    }
                }

                if (lstTags.Count > 0) {
                    BeamMatchedTags tags = lstTags[0];
                    return tags.GetNewTagForOldId(nOldGeomTag);
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds a BeamMatchedTags for each prepared beam whose handle still resolves to a Beam.
        /// It matches fine (0) and medium (1) graphics where both old and new lists exist, and keys
        /// the result by the Revit id that rel gives for the handle. Entries with no match data are
        /// left out. If two handles give the same Revit id, the later entry replaces the earlier
        /// one.
        /// </summary>
        private Dictionary<ElementId, BeamMatchedTags> MatchAndGetTagsForReferencedSteelAnnotatedElements(RvtExtLink rel)
        {

            Dictionary<ElementId, BeamMatchedTags> matchingTagsForAdvanceSteelElements = new Dictionary<ElementId, BeamMatchedTags>();
            foreach(var inputObject in _beamGraphicEntries.Values)
            {
                if (inputObject._OldMediumGrep == null && inputObject._OldFineGrep == null) continue;
                if (String.IsNullOrEmpty(inputObject._strExtHnd)) continue;

                FilerObject filerObject = FilerObject.GetFilerObjectByHandle(inputObject._strExtHnd);
                if (null == filerObject || !(filerObject is Beam)) continue;

                Dictionary<int, int> oldToNewFacesIndexes = new Dictionary<int, int>();
                Dictionary<int, int> oldToNewEdgesIndexes = new Dictionary<int, int>();

                Dictionary<int, int> OldToNewMediumFacesIndexes = new Dictionary<int, int>();
                Dictionary<int, int> OldToNewMediumEdgesIndexes = new Dictionary<int, int>();

                if (inputObject._OldFineGrep != null && inputObject._NewFineGrep != null)
                {
                    MatchFacesAndEdges(inputObject, oldToNewFacesIndexes, oldToNewEdgesIndexes, 0);
                }

                if (inputObject._OldMediumGrep != null && inputObject._NewMediumGrep != null)
                {
                    MatchFacesAndEdges(inputObject, OldToNewMediumFacesIndexes, OldToNewMediumEdgesIndexes, 1);
                }
                BeamMatchedTags tagsForEntry = new BeamMatchedTags(oldToNewEdgesIndexes, oldToNewFacesIndexes, OldToNewMediumEdgesIndexes, OldToNewMediumFacesIndexes);

                if (tagsForEntry.HasData())
                {
                    matchingTagsForAdvanceSteelElements[rel.GetRevitId(inputObject._strExtHnd)] = tagsForEntry;
                }
            }
            return matchingTagsForAdvanceSteelElements;
        }
        /// <summary>
        /// For each element collected as having dimensions to transfer that is a FamilyInstance
        /// with steel properties, makes its dimension references lazy. Any exception stops the loop
        /// and is passed to SCAssert.
        /// </summary>
        public void MakeDimensionRefsLazy()
        {
            if (_elementsWithDimsToTransfer == null || _elementsWithDimsToTransfer.Count == 0 || _doc == null) return;

            try
            {
                foreach (var id in _elementsWithDimsToTransfer)
                {
                    var element = _doc.GetElement(id);
                    if (element != null)
                    {
                        var fi = element as FamilyInstance;
                        if (fi != null)
                        {
                            SteelElementProperties steelProp = SteelElementProperties.GetSteelElementProperties(fi);
                            if (steelProp != null)
                            {
                                steelProp.MakeDimensionRefsLazyForSteelElement(_doc);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, e);
            }
        }

        /// <summary>
        /// Regenerates graphics for each given element and stores the new fine and medium lists in
        /// its prepared entry, then saves the returned generation history back to the object.
        /// Everything runs in a FabricationOnlyTransaction that is committed only after the last
        /// element, so an exception skips the commit. Without a RevitLink the method does nothing.
        /// </summary>
        public void GetNewGraphicsAndResetHistory(HashSet<ElementId> steelElementsIds)
        {
            SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(_doc);
            RvtExtLink rel = attDoc?.RevitLink;
            if (rel == null) return;
            using (FabricationOnlyTransaction trans = new FabricationOnlyTransaction(_doc, false))
            {
                foreach (var id in steelElementsIds)
                {
                    Element element = _doc.GetElement(id);
                    FamilyInstance fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        // Family instances have their history reset even when the steel object
                        // below turns out not to be a Beam.
                        SteelElementProperties steelProp = SteelElementProperties.GetSteelElementProperties(fi);
                        steelProp?.ResetHistoryAndUpdateFaceEndTags(_doc);
                    }

                    // force grep extraction
                    FilerObject fObject = FilerObject.GetFilerObjectByHandle(rel.GetExtHandle(id));
                    if (null != fObject && fObject is Beam)
                    {
                        IList<GeometryObject> geomObjectsProjection = null;
                        IList<GeometryObject> graphicalFigureProfiles = null;
                        IList<GeometryObject> graphicalFigureFineGrep = null;

                        Transform trsf = null;


                        Utils.GraphicsGenerationDataHistory graphicsHistory = Autodesk.SteelConnectionsDB.Utils.AsyncRvtDataSerializer.LoadGraphicalData(fObject);
                        
                        Autodesk.SteelConnectionsDB.Utils.GraphicsGenerationDataHistory newGenerationHistory = 
                            Utils.SteelGraphicsUtilities.GetGraphics(_doc, fObject, out graphicalFigureFineGrep, out graphicalFigureProfiles, out geomObjectsProjection, out trsf, graphicsHistory);
                        if (_beamGraphicEntries.ContainsKey(id))
                        {
                            BeamGraphicsEntry entry = _beamGraphicEntries[id];
                            // Only entries that captured old graphics receive new ones. Elements
                            // that were never prepared are still regenerated, and their history is
                            // still saved.
                            if (entry._OldMediumGrep != null || entry._OldFineGrep != null)
                            {
                                entry._NewFineGrep = graphicalFigureFineGrep;
                                entry._NewMediumGrep = graphicalFigureProfiles;
                            }
                        }

                        // push back generation history
                        AsyncRvtDataSerializer.SaveGraphicalData(fObject, newGenerationHistory);
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Entry point of the transfer. Within one Revit transaction it runs the manager's pending
        /// tasks, regenerates the given elements, and, when both annotated elements and dimensions
        /// were collected, matches tags and updates each dimension still in the document. Returns
        /// early when there is no document, no RevitLink or no ids. Exceptions go to SCAssert, and
        /// the using block then disposes the uncommitted transaction.
        /// </summary>
        public void ResetHistoryAndUpdateGraphicsTags(HashSet<ElementId> steelElementsIds)
        {
            try
            {
                if (_doc == null) return;

                SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(_doc);
                RvtExtLink rel = attDoc?.RevitLink;
                if (rel == null) return;
                if (steelElementsIds.Count == 0)
                    return;

                var areMatchingAnnotationsPresent = false;
                using (Transaction trans = new Autodesk.Revit.DB.Transaction(_doc, "reset tag history and upgrade annotation tags for steel fab elements", true))
                {
                trans.Start();
                SteelModelManager.Instance.ExecuteAllTasks(_doc, true);

                GetNewGraphicsAndResetHistory(steelElementsIds);

                if (_steelAnnotatedElems.Count > 0 && _dimsAndRefTypes.Count > 0)
                {
                    using (FabricationReadOnlyTransaction transRO = new FabricationReadOnlyTransaction(_doc))
                    {
                        var matchedTags = MatchAndGetTagsForReferencedSteelAnnotatedElements(rel);
                        if (matchedTags.Count > 0)
                        {
                            // Flags the warning when the number of matched beams differs from the
                            // number of annotated elements, for example 2 maps for 3 annotated
                            // elements.
                            if (matchedTags.Count != _steelAnnotatedElems.Count)
                            {
                                areMatchingAnnotationsPresent = true;
                            }
                            foreach (KeyValuePair<ElementId, int> pair in _dimsAndRefTypes)
                            {
                                Dimension dimension = _doc.GetElement(pair.Key) as Dimension;
                                if (dimension != null)
                                {
                                    // The last argument is true only for dimensions whose recorded
                                    // type is Start. A false return from the update also flags the
                                    // warning.
                                    if (!ReferenceUtils.UpdateGeomTagsFromReferences(_doc, dimension.Id, matchedTags, pair.Value == (int)ReferenceUtils.ReferenceType.Start))
                                    {
                                        areMatchingAnnotationsPresent = true;
                                    }
                                }
                            }
                        }
                    }
                }
                trans.Commit();
                }
                // The warning is shown after the commit, outside the transaction.
                if (areMatchingAnnotationsPresent)
                {
                    SteelModelManager.Instance.UIProxy?.DisplayWarning(Properties.Resources.RvtExtWarning_TaskDlgTitle,
                                                                       Properties.Resources.RvtExtWarning_UpgradeAnnotationsMayBeLost,
                                                                       String.Empty);
                }
            }
            catch (Exception e)
            {
                SCAssert.Assert(false, e);
            }
        }
        #endregion annotations of steel elements references tags
    }
}
