/*
 * Collects Revit elements and analytical geometry, turns selected or visible elements into long
 * ids, picks a label point and length on a face, and resolves the document's display units.
 * Element queries go through FilteredElementCollector with class filters. The selection and
 * visibility helpers replace a boundary condition with the id of the element that hosts it.
 * GetGeometryObject(Element) uses its analytical overload to get a face or curve and then looks up
 * a reference for it. The nested Units class reads a label and an accuracy from the document's
 * format options for a spec. It also keeps a per-document cache of conversion factors, built from
 * a temporary extensible storage schema under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

/// <summary>
/// Stateless helpers; the only shared state lives in the nested Units class.
/// </summary>
internal static class RevitHelpers
{
    /// <summary>
    /// Returns a new list of the document's elements, or only of those visible in the given view.
    /// With no types, every element the collector yields is returned. Otherwise each type becomes
    /// an ElementClassFilter, and the filters are joined with a logical OR so that an element
    /// matching any one type is kept. Example: passing the Wall and Floor types returns walls and
    /// floors together in one list.
    /// </summary>
    internal static List<Element> GetElements(Document doc, View view, params Type[] types)
    {
        // A null view means the whole document; the view-scoped constructor limits collection to
        // elements visible in that view.
        FilteredElementCollector collector = view == null
            ? new FilteredElementCollector(doc)
            : new FilteredElementCollector(doc, view.Id);

        if (types.IsNullOrEmpty())
        {
            return collector.ToElements().ToList();
        }

        // One OR filter over all types lets the collector do a single pass instead of one
        // collection per type followed by a merge.
        IList<ElementFilter> filters = new List<ElementFilter>();

        foreach (Type type in types)
        {
            filters.Add(new ElementClassFilter(type));
        }

        var filter = new LogicalOrFilter(filters);
        return collector.WherePasses(filter).ToElements().ToList();
    }

    /// <summary>
    /// Gets the solid face and reference from element
    /// </summary>
    internal static bool GetGeometryObject(Element element, out GeometryObject geomObject,
        out Reference geomObjectReference)
    {
        // Both outputs start as null. A null element, or one that is not an AnalyticalElement,
        // leaves them null and makes the method return false.
        geomObject = null;
        geomObjectReference = null;

        if (element != null)
        {
            // The as-cast gives null for physical elements, and the analytical overload returns
            // null for that, so only analytical elements can produce geometry here.
            AnalyticalElement analyticalElement = element as AnalyticalElement;
            // References are requested (addReference true) so that a face taken from the solid
            // carries its own Reference.
            geomObject = GetGeometryObject(analyticalElement, true);
            if (geomObject is Face geomFace)
            {
                geomObjectReference = geomFace.Reference;
            }

            // A curve comes from AnalyticalMember.GetCurve. When it has no reference, one is
            // requested from the analytical element through a selector that covers the whole
            // curve.
            if (geomObject is Curve)
            {
                Curve geomCurve = geomObject as Curve;
                if (geomCurve.Reference == null)
                {
                    AnalyticalModelSelector mapMemberSelector = new AnalyticalModelSelector(geomCurve, AnalyticalCurveSelector.WholeCurve);
                    geomObjectReference = analyticalElement.GetReference(mapMemberSelector);
                }
                else
                {
                    geomObjectReference = geomCurve.Reference;
                }
            }
        }

        // Success needs both parts. A face or curve without a usable reference still returns
        // false, even though geomObject is already set.
        return geomObject != null && geomObjectReference != null;
    }

    /// <summary>
    /// Returns the first non-null face of the first solid in the analytical element's geometry.
    /// When that geometry holds no solid, it returns the curve of an AnalyticalMember, or null for
    /// any other analytical element. A solid whose faces are all null or absent also gives null.
    /// addReference sets ComputeReferences, so a returned face has a Reference.
    /// </summary>
    internal static GeometryObject GetGeometryObject(AnalyticalElement analyticalElement, bool addReference)
    {
        if (analyticalElement == null)
        {
            return null;
        }

        Options geomOptions = new Options
        {
            ComputeReferences = addReference
        };

        GeometryElement geomElement = analyticalElement.get_Geometry(geomOptions);

        bool foundObj = false;
        GeometryObject geomObject = null;
        // Walks the geometry objects until the first Solid. If there is none, geomObject ends as
        // the last object seen, but foundObj stays false and the curve branch ignores that value.
        IEnumerator<GeometryObject> itr = geomElement.GetEnumerator();
        itr.Reset();
        while (itr.MoveNext())
        {
            geomObject = itr.Current;
            if (geomObject is Solid)
            {
                {
                    foundObj = true;
                    break;
                }
            }
        }

        if (foundObj)
        {
            Solid solid = (Solid)geomObject;
            // Faces are tried in index order and the first non-null one is returned; any other
            // faces of the solid are not looked at.
            for (int i = 0; i < solid.Faces.Size; i++)
            {
                Face analyticalFace = solid.Faces[i];
                if (null != analyticalFace)
                {
                    return analyticalFace;
                }
            }
        }
        else
        {
            Curve curve = null;
            // Only an AnalyticalMember has a curve to return here; other analytical elements
            // without a solid fall through with null.
            if (analyticalElement is AnalyticalMember analyticalMember)
            {
                curve = analyticalMember.GetCurve();
            }

            return curve;
        }

        return null;
    }

    /// <summary>
    /// Gets the AnalyticalModel Ids pair from phisical model ids
    /// </summary>
    internal static Dictionary<long, long> GetElementAnalyticalModelIds(Document document, List<long> elementIds)
    {
        // A null list or document gives null, while an empty list gives an empty map; callers must
        // handle both.
        if (elementIds == null || document == null)
        {
            return null;
        }

        if (elementIds.Count == 0)
        {
            return new Dictionary<long, long>();
        }

        // Keys are the input ids. A duplicate input id rewrites its own entry with the same value,
        // so the map holds one entry per distinct id.
        Dictionary<long, long> elementPhysicalModelPair = new Dictionary<long, long>(elementIds.Count);
        foreach (long elementId in elementIds)
        {
            // -1 marks an id with no analytical counterpart: either it was not found in the
            // document, or it is neither analytical nor a boundary condition. Id 0 maps to 0
            // without a lookup. Example: input {0, 12, 34}, where 12 is an AnalyticalMember and 34
            // a boundary condition hosted on 56, gives {0:0, 12:12, 34:56}.
            long analyticalElementId = -1;
            long physicalModelElementId = elementId;
            if (elementId == 0)
            {
                analyticalElementId = 0;
            }
            else
            {
                if (TryGetElement(document, elementId, out Element element))
                {
                    if (element is AnalyticalElement)
                    {
                        analyticalElementId = elementId;
                    }
                    else if (element is BoundaryConditions)
                    {
                        // A boundary condition maps to the id of the element that hosts it, not to
                        // its own id.
                        analyticalElementId = (element as BoundaryConditions).HostElementId.Value;
                    }
                }
            }

            elementPhysicalModelPair[physicalModelElementId] = analyticalElementId;
        }

        return elementPhysicalModelPair;
    }

    /// <summary>
    /// Receives an Id value, to each existing element, return its Element instance
    /// </summary>
    internal static bool TryGetElement(Document document, long elementId, out Element element)
    {
        // element is null whenever false is returned, including for a null document. Otherwise it
        // is what Document.GetElement returns for an ElementId built from the long value.
        element = null;

        if (document == null)
        {
            return false;
        }

        ElementId id = new ElementId(elementId);
        element = document.GetElement(id);
        return element != null;
    }

    /// <summary>
    /// Gets the selected analytical model element id from physical model id selection
    /// </summary>
    internal static bool GetSelectedAnalyticalAndPhysicalModelElementId(Document doc,
        ICollection<ElementId> elements, out List<ElementId> ids)
    {
        // Keeps only boundary conditions and analytical elements from the selection, in selection
        // order and without duplicates. Any other element, and ids the document cannot resolve,
        // are dropped. Unlike GetSelectedModelElementId, a boundary condition keeps its own id
        // here rather than its host's. Returns true when at least one id is kept.
        ids = new List<ElementId>();

        foreach (ElementId elementId in elements)
        {
            Element element = doc.GetElement(elementId);

            if (element is BoundaryConditions)
            {
                ElementId boundaryConditionsId = (element as BoundaryConditions).Id;
                if (!ids.Contains(boundaryConditionsId))
                {
                    ids.Add(boundaryConditionsId);
                }
            }
            else if (element is AnalyticalElement)
            {
                ElementId id = element.Id;
                if (!ids.Contains(id))
                {
                    ids.Add(id);
                }
            }
        }

        return ids.Count > 0;
    }

    /// <summary>
    /// Gets the model element id from the selected element id
    /// </summary>
    internal static bool GetSelectedModelElementId(Document doc,
        ICollection<ElementId> elements, out List<long> ids)
    {
        // Every selected id adds one value unless it is a duplicate. A boundary condition is
        // replaced by its host id, an analytical element keeps its own id, and anything else keeps
        // the selected id value, including ids the document cannot resolve. Example: selecting a
        // boundary condition hosted on 56 together with element 56 yields just {56}.
        ids = new List<long>();

        if (elements.Count == 0)
        {
            // No items are selected, no need to test the rest
            return false;
        }

        foreach (ElementId elementId in elements)
        {
            Element element = doc.GetElement(elementId);
            long modelElementId = elementId.Value;

            if (element is BoundaryConditions)
            {
                modelElementId = (element as BoundaryConditions).HostElementId.Value;
            }
            else if (element is AnalyticalElement)
            {
                modelElementId = element.Id.Value;
            }

            // List.Contains keeps the first occurrence and preserves selection order, at a linear
            // cost per check.
            if (!ids.Contains(modelElementId))
            {
                ids.Add(modelElementId);
            }
        }

        return ids.Count > 0;
    }

    /// <summary>
    /// Lists the ids of elements of the given class visible in the view, copied into a new list;
    /// returns true when any were found. view must not be null, because its Document and Id are
    /// read directly.
    /// </summary>
    internal static bool GetVisibleModelElementId(View view, Type type,
        out List<ElementId> ids)
    {
        {
            ids = new List<ElementId>();

            FilteredElementCollector collector = new FilteredElementCollector(view.Document, view.Id);
            ElementClassFilter filter = new ElementClassFilter(type);
            ICollection<ElementId> filteredIds = collector.WherePasses(filter).ToElementIds();
            foreach (ElementId value in filteredIds)
            {
                ids.Add(value);
            }

            return ids.Count > 0;
        }
    }

    /// <summary>
    /// Works like the single-type overload, but keeps elements that match either of two classes
    /// through a logical OR and returns plain long id values.
    /// </summary>
    internal static bool GetVisibleModelElementIdNEW(View view, Type type1, Type type2,
        out List<long> ids)
    {
        {
            ids = new List<long>();

            FilteredElementCollector collector = new FilteredElementCollector(view.Document, view.Id);
            ElementClassFilter filter1 = new ElementClassFilter(type1);
            ElementClassFilter filter2 = new ElementClassFilter(type2);

            LogicalOrFilter filter = new LogicalOrFilter(filter1, filter2);
            ICollection<ElementId> filteredIds = collector.WherePasses(filter).ToElementIds();
            foreach (ElementId value in filteredIds)
            {
                ids.Add(value.Value);
            }

            return ids.Count > 0;
        }
    }

    /// <summary>
    /// Collects visible elements of the given class as long ids. It then appends the host id of
    /// each boundary condition visible in the view, skipping hosts whose id is -1. No duplicate
    /// check is made, so a host that also matches the class appears twice. Returns true when the
    /// combined list is not empty.
    /// </summary>
    internal static bool GetVisibleModelElementId(View view, Type type,
        out List<long> ids)
    {

        ids = new List<long>();

        FilteredElementCollector collector = new FilteredElementCollector(view.Document, view.Id);
        ElementClassFilter filter = new ElementClassFilter(type);
        ICollection<ElementId> filteredIds = collector.WherePasses(filter).ToElementIds();
        foreach (ElementId value in filteredIds)
        {
            ids.Add(value.Value);
        }

        // In case nodal supports are visible
        FilteredElementCollector collector2 = new FilteredElementCollector(view.Document, view.Id);
        // A separate collector is used because applying another filter to the first collector
        // would add it on top of the first class filter, and the two class filters together would
        // narrow the result.
        filter = new ElementClassFilter(typeof(BoundaryConditions));
        IList<Element> foundBoundaryConditions = collector2.WherePasses(filter).ToElements();
        foreach (Element element in foundBoundaryConditions)
        {
            ElementId id = (element as BoundaryConditions).HostElementId;
            if (id.Value != -1)
            {
                ids.Add(id.Value);
            }
        }

        return ids.Count > 0;
    }

    /// <summary>
    /// Gets the most amount divisions in the minor direction
    /// ignoring innertrimloops
    /// </summary>
    internal static bool GetSpanDirection(Face face, XYZ vector, int divNum,
      out XYZ point, out double length)
    {
        // Produces a label point and a length for a face. The default is the face centre and a
        // fifth of its diagonal. The method then walks the four sides of the face's UV bounding
        // box and casts a probe line along vector through each sample point. It records the chords
        // where that probe crosses the face edges. The midpoints of the longest chords are grouped
        // into runs, and the largest run is averaged into the point. Returns false only for a null
        // face.
        point = null;
        length = 0;

        if (null == face)
        {
            return false;
        }

        // Normalizing makes the probe's half-length equal to the diagonal whatever the size of the
        // vector passed in.
        XYZ normalizedVector = vector.Normalize();

        BoundingBoxUV uvBoundingBox = face.GetBoundingBox();
        // The centre is evaluated at the middle of the UV box, which lies on the surface but is
        // not necessarily inside the trimmed face.
        XYZ centerFacePoint = face.Evaluate(0.5 * (uvBoundingBox.Min + uvBoundingBox.Max));

        // The model-space distance between the UV-min and UV-max corners bounds the probe length
        // and sets the default length. Example: a planar rectangle with sides 6 and 8 gives 10, so
        // length defaults to 2.
        double minFacePointToMaxFacePointDistance = face.Evaluate(uvBoundingBox.Min).DistanceTo(face.Evaluate(uvBoundingBox.Max));
        // Holds the greatest chord length seen so far. Starting at negative infinity makes the
        // first chord always win. It becomes finite only after spanLines exists, which the tie
        // branch relies on.
        double minLength = double.NegativeInfinity;

        // Get center point in case no other lines will be given
        point = new XYZ(centerFacePoint.X, centerFacePoint.Y, centerFacePoint.Z);
        length = 0.2 * minFacePointToMaxFacePointDistance;

        // Each inner list is one run of consecutive chords tied for the longest length, stored as
        // chord midpoints. A strictly longer chord discards all runs.
        List<List<XYZ>> spanLines = null;
        // Each pass of i takes one side of the UV rectangle: (Umin,Vmax) to (Umax,Vmax), then down
        // to (Umax,Vmin), across to (Umin,Vmin), and back up to (Umin,Vmax), so the four passes
        // trace the whole boundary.
        for (int i = 0; i < 4; i++)
        {
            // settingLast is true while the previous chord on this side was a best or a tie, so a
            // further tie joins the current run instead of opening a new one. It is declared per
            // side, so a run never continues across a corner.
            bool settingLast = false;

            XYZ facePointMax;
            XYZ facePointMin;
            switch (i)
            {
                case 0:
                    facePointMin = face.Evaluate(new UV(uvBoundingBox.Min.U, uvBoundingBox.Max.V));
                    facePointMax = face.Evaluate(uvBoundingBox.Max);
                    break;
                case 1:
                    facePointMin = face.Evaluate(uvBoundingBox.Max);
                    facePointMax = face.Evaluate(new UV(uvBoundingBox.Max.U, uvBoundingBox.Min.V));
                    break;
                case 2:
                    facePointMin = face.Evaluate(new UV(uvBoundingBox.Max.U, uvBoundingBox.Min.V));
                    facePointMax = face.Evaluate(uvBoundingBox.Min);
                    break;
                default:
                    facePointMin = face.Evaluate(uvBoundingBox.Min);
                    facePointMax = face.Evaluate(new UV(uvBoundingBox.Min.U, uvBoundingBox.Max.V));
                    break;
            }

            // The side is split into divNum equal steps, and the tiny tolerance keeps the last
            // step from being lost to rounding. Example: a side of 8 with divNum 4 gives a step of
            // 2. Remaining distances 8, 6, 4 and 2 are sampled, and 0 stops the loop, so the far
            // corner is left to the next side's first sample.
            XYZ distributionVector = (facePointMax - facePointMin) / divNum;
            double distributionVectorLength = distributionVector.GetLength() - 0.00001;
            while (facePointMin.DistanceTo(facePointMax) > distributionVectorLength)
            {
                // exclude stops gathering hits for this sample, either because the probe runs
                // along an edge or because two hits share one distance. Hits already gathered are
                // still paired below.
                bool exclude = false;

                // Line in the direction of divisions
                Line line = Line.CreateBound(facePointMin - (normalizedVector * minFacePointToMaxFacePointDistance),
                    facePointMin + (normalizedVector * minFacePointToMaxFacePointDistance));

                // Hits are keyed by their unsigned distance from the sample, which orders them
                // along the probe when all lie on one side of the sample. Two hits at exactly the
                // same distance cannot both be stored.
                SortedList<double, XYZ> pointSpanOutline = new SortedList<double, XYZ>();

                EdgeArrayArrayIterator itEdgeAsEdgeArrayArray = face.EdgeLoops.ForwardIterator();
                while (itEdgeAsEdgeArrayArray.MoveNext() && exclude == false)
                {
                    if (itEdgeAsEdgeArrayArray.Current is EdgeArray edgeArray)
                    {
                        // A face with a single loop of exactly four edges returns at once, before
                        // any chord is measured, with the centre point and the fifth-of-diagonal
                        // length set above. No later side is examined.
                        if ((face.EdgeLoops.Size == 1) && (edgeArray.Size == 4))
                        {
                            return true;
                        }

                        // Every edge of every loop is intersected, so hits on inner loops also
                        // enter the list and split chords at openings.
                        foreach (Edge edge in edgeArray)
                        {
                            Curve edgeAsCurve = edge.AsCurve();
                            // Computes the intersections
                            CurveIntersectResult intRes = edgeAsCurve.Intersect(line, CurveIntersectResultOption.Detailed);

                            if (intRes.Result == SetComparisonResult.Equal)
                            {
                                // Ignore the line when the line lays on the face edge
                                exclude = true;
                            }
                            else if (intRes.Result == SetComparisonResult.Overlap)
                            {
                                // Get the intersections
                                IList<CurveOverlapPoint> overlaps = intRes.GetOverlaps();

                                foreach (CurveOverlapPoint curveOverlapPoint in overlaps)
                                {
                                    XYZ intersectionPoint = curveOverlapPoint.Point;
                                    double distance = intersectionPoint.DistanceTo(facePointMin);
                                    // A repeated distance ends gathering for this sample, for
                                    // example when the probe passes through a vertex shared by two
                                    // edges and hits both. SortedList.Add would throw on the
                                    // duplicate key.
                                    if (pointSpanOutline.Keys.Contains(distance))
                                    {
                                        exclude = true;
                                        break;
                                    }

                                    pointSpanOutline.Add(distance, intersectionPoint);
                                }
                            }

                            if (exclude)
                            {
                                break; // Don't do stuff, when line is part of the existing area
                            }
                        }
                    }
                }

                // Get the span direction  
                if (!pointSpanOutline.IsNullOrEmpty())
                {
                    // Consecutive hits are paired as where the probe enters and leaves the face:
                    // (0,1), (2,3) and so on. With an odd count the last hit is left unpaired.
                    // Example: hits at distances 1, 4, 6 and 9 give chords 1 to 4 and 6 to 9.
                    for (int j = 0; j < pointSpanOutline.Count() - 1; j += 2)
                    {
                        XYZ first = pointSpanOutline[pointSpanOutline.Keys.ElementAt(j)];
                        XYZ second = pointSpanOutline[pointSpanOutline.Keys.ElementAt(j + 1)];

                        // Span length
                        double vectorLength = (second - first).GetLength();

                        // Line between [first] & [second]
                        XYZ vectorCenter = 0.5 * (first + second);

                        // Save the longest line between [first] & [second]
                        bool exclude2 = false;

                        // A strictly longer chord starts over with one new run holding its
                        // midpoint. Example: chords 3, 5, 5 in a row leave one run of two
                        // midpoints with minLength 5, and a later 7 replaces that run.
                        if (vectorLength > minLength)
                        {
                            spanLines = new List<List<XYZ>>();
                            spanLines.Add(new List<XYZ>());
                            exclude2 = true;
                        }
                        else if (!double.IsInfinity(minLength) && Math.Abs(vectorLength - minLength) < 0.0000000001)
                        {
                            if (!settingLast)
                            {
                                spanLines.Add(new List<XYZ>());
                            }

                            exclude2 = true;
                        }
                        else
                        {
                            // A shorter chord ends the current run, so a later tie on this side
                            // opens a separate run.
                            settingLast = false;
                            exclude2 = false;
                        }

                        if (exclude2)
                        {
                            spanLines.Last().Add(vectorCenter);

                            // On a tie this stores the new, nearly equal length, so the tolerance
                            // is always measured against the latest member of the run.
                            minLength = vectorLength;
                            settingLast = true;
                        }
                    }
                }

                // update the facepoint
                facePointMin = facePointMin + distributionVector;
            }
        }

        // Set the span lines for the display
        if (!spanLines.IsNullOrEmpty())
        {
            // The run with the most midpoints wins; on equal counts the earliest run is kept
            // because the comparison is strict. Its midpoints are averaged into point, and length
            // becomes a quarter of the longest chord. Example: midpoints (0,0,0), (2,0,0) and
            // (4,0,0) with chord 6 give point (2,0,0) and length 1.5.
            int maxLinePoints = 0;
            List<XYZ> linePoints = null;
            foreach (List<XYZ> xYZs in spanLines)
            {
                if (!xYZs.IsNullOrEmpty() && xYZs.Count > maxLinePoints)
                {
                    maxLinePoints = xYZs.Count;
                    linePoints = xYZs;
                }
            }

            // Each run receives a midpoint right after it is created, so linePoints is always set
            // by the loop above and the division has a non-zero count.
            point = new XYZ();
            foreach (XYZ xYZ in linePoints)
            {
                point += xYZ;
            }

            point /= linePoints.Count;
            length = 0.25 * minLength;
        }

        // Also reached when no chord was found, which leaves the default centre point and length.
        return true;
    }

    /// <summary>
    /// Turns Revit unit specs into short labels and accuracies read from a document's format
    /// options, and builds per-document tables of conversion factors between units of the same
    /// spec.
    /// </summary>
    internal static class Units
    {
        /// <summary>
        /// Keyed by document PathName, then by spec, then by unit. Each value says how many of that
        /// unit equal one of the spec's reference unit. Created lazily and only touched inside the
        /// lock taken in GetDocumentUnits.
        /// </summary>
        private static Dictionary<string, Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>>> unitCache;

        /// <summary>
        /// Lock object for unitCache; it is never reassigned in this class.
        /// </summary>
        private static object syncUnitCache = new object();

        /// <summary>
        /// The six specs that get factor tables. Displacement, Rotation, the reinforcement specs
        /// and Currency have labels in GetUnitExternal but no table.
        /// </summary>
        private static readonly List<ForgeTypeId> definedUnitType;

        static Units()
        {
            // Runs once before Units is first used; the list order is the order in which specs are
            // processed in SetDocumentUnits.
            var list = new List<ForgeTypeId>
            {
                SpecTypeId.Length,   // Length
                SpecTypeId.Force,    // Force
                SpecTypeId.Moment,   // Moment
                SpecTypeId.LinearForce,   // LinearForce
                SpecTypeId.LinearMoment,   // LinearMoment
                SpecTypeId.Stress,    // Stress
            };

            definedUnitType = list;
        }

        #region Internal

        /// <summary>
        /// Only the document's display unit system is consulted: imperial gives inches, any other
        /// system millimetres, and a null document an empty string.
        /// </summary>
        internal static string GetScaleUnit(Document doc)
        {
            return doc == null
                ? string.Empty
                : doc.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "in" : "mm";
        }

        /// <summary>
        /// Maps an external result unit code to a Revit spec. Reaction and load codes fold into
        /// Force, Moment or LinearForce, four codes share Displacement, and the reduction factor
        /// code maps to Currency. I_UT_OTHER_BAR returns the caller's resUnitType unchanged. Any
        /// other code, including null, returns null.
        /// </summary>
        internal static ForgeTypeId GetUnitType(string externalUnitType, ForgeTypeId resUnitType)
        {
            switch (externalUnitType)
            {
                case "I_UT_FORCE":
                    return SpecTypeId.Force;
                case "I_UT_MOMENT":
                    return SpecTypeId.Moment;
                case "I_UT_STRESS":
                case "I_UT_LINEAR_STRESS":
                    return SpecTypeId.Stress;
                case "I_UT_DISPLACEMENT":
                case "I_UT_DEFORMATION":
                case "I_UT_BAR_DISPLACEMENT":
                case "I_UT_SURFACE_NODE_DISPLACEMENT":
                    return SpecTypeId.Displacement;
                case "I_UT_ROTATION":
                    return SpecTypeId.Rotation;
                case "I_UT_LINEAR_FORCE":
                    return SpecTypeId.LinearForce;
                case "I_UT_LINEAR_MOMENT":
                    return SpecTypeId.LinearMoment;
                case "I_UT_REACTION_FORCE":
                    return SpecTypeId.Force;
                case "I_UT_REACTION_MOMENT":
                    return SpecTypeId.Moment;
                case "I_UT_REINF_AREA_BAR":
                    return SpecTypeId.ReinforcementArea;
                case "I_UT_REINF_AREA_SURFACE":
                case "I_UT_REINF_TRANS_DENSITY":
                    return SpecTypeId.ReinforcementAreaPerUnitLength;
                case "I_UT_OTHER_BAR":  // Can be Area or Linear Force
                    return resUnitType;
                case "I_UT_LTD_LINEAR_BAR":
                    return SpecTypeId.LinearForce;
                case "I_UT_LTD_CONCENTRATED_BAR":
                    return SpecTypeId.Force;
                case "I_UT_LTD_LINEAR_SURFACE":
                    return SpecTypeId.LinearForce;
                case "I_UT_LTD_CONCENTRATED_SURFACE":
                    return SpecTypeId.Force;
                case "I_UT_LTD_LINEAR_REACTIONS":
                    return SpecTypeId.LinearForce;
                case "I_UT_LTD_CONCENTRATED_REACTIONS":
                    return SpecTypeId.Force;
                case "I_UT_LTD_REDUCTION_FACTOR":
                    return SpecTypeId.Currency;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Dispatches on the spec to one label helper, each of which reads the document's format
        /// options for that spec. Returns false for a null document, for a spec without a helper,
        /// or for a unit the helper has no label for. Example: Length formatted in millimetres with
        /// accuracy 1 gives unit mm, rounding 1 and true.
        /// </summary>
        internal static bool GetUnitExternal(Document doc, ForgeTypeId unitType, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;
            if (doc == null)
            {
                return false;
            }

            if (unitType == SpecTypeId.Length)
            {
                return GetUnitLength(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.Force)
            {
                return GetUnitForce(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.LinearForce)
            {
                return GetUnitLinearForce(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.Moment)
            {
                return GetUnitMoment(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.LinearMoment)
            {
                return GetUnitLinearMoment(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.Stress)
            {
                return GetUnitStress(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.Displacement)
            {
                return GetUnitDisplacementDeflection(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.Rotation)
            {
                return GetUnitRotation(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.ReinforcementArea)
            {
                return GetUnitReinfArea(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.ReinforcementAreaPerUnitLength)
            {
                return GetUnitLinearReinfArea(doc, out unit, out rounding);
            }

            if (unitType == SpecTypeId.Currency)
            {
                return GetUnitCurrency(doc, out unit, out rounding);
            }

            return false;
        }

        #endregion

        #region Private

        /// <summary>
        /// Each helper below follows the same pattern. Independent ifs test the single unit id, so
        /// at most one of them sets the label. An unlisted unit leaves the label empty and makes
        /// the helper return false, while rounding still receives the format's Accuracy.
        /// </summary>
        private static bool GetUnitReinfArea(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.ReinforcementArea);
            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareFeet)
            {
                unit = "SF";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareMeters)
            {
                unit = "m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareInches)
            {
                unit = "in²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareCentimeters)
            {
                unit = "cm²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareMillimeters)
            {
                unit = "mm²";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Only the five listed area-per-length units get a label; any other unit for this spec
        /// returns false.
        /// </summary>
        private static bool GetUnitLinearReinfArea(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.ReinforcementAreaPerUnitLength);
            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareFeetPerFoot)
            {
                unit = "ft²/ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareInchesPerFoot)
            {
                unit = "in²/ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareMillimetersPerMeter)
            {
                unit = "mm²/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareCentimetersPerMeter)
            {
                unit = "cm²/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.SquareMetersPerMeter)
            {
                unit = "m²/m";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Seventeen stress units are recognised, covering pressure-style units such as psi and bar
        /// as well as force-per-area units.
        /// </summary>
        private static bool GetUnitStress(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Stress);
            if (revitOption.GetUnitTypeId() == UnitTypeId.Pascals)
            {
                unit = "Pa";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Kilopascals)
            {
                unit = "kPa";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Megapascals)
            {
                unit = "MPa";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.PoundsForcePerSquareInch)
            {
                unit = "psi";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Bars)
            {
                unit = "bar";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.NewtonsPerSquareMeter)
            {
                unit = "N/m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.DekanewtonsPerSquareMeter)
            {
                unit = "daN/m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilonewtonsPerSquareMeter)
            {
                unit = "kN/m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.MeganewtonsPerSquareMeter)
            {
                unit = "MN/m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilonewtonsPerSquareCentimeter)
            {
                unit = "kN/cm²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.NewtonsPerSquareMillimeter)
            {
                unit = "N/mm²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilonewtonsPerSquareMillimeter)
            {
                unit = "kN/mm²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KipsPerSquareFoot)
            {
                unit = "ksf";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilogramsForcePerSquareMeter)
            {
                unit = "kgf/m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.TonnesForcePerSquareMeter)
            {
                unit = "Tf/m²";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.PoundsForcePerSquareFoot)
            {
                unit = "psf";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KipsPerSquareInch)
            {
                unit = "ksi";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Labels join force and length with a hyphen, as in kip-ft. These eight units are the same
        /// as the Moment candidates in SetDocumentUnits.
        /// </summary>
        private static bool GetUnitMoment(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Moment);
            if (revitOption.GetUnitTypeId() == UnitTypeId.NewtonMeters)
            {
                unit = "N-m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.DekanewtonMeters)
            {
                unit = "daN-m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilonewtonMeters)
            {
                unit = "kN-m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.MeganewtonMeters)
            {
                unit = "MN-m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KipFeet)
            {
                unit = "kip-ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilogramForceMeters)
            {
                unit = "kgf-m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.TonneForceMeters)
            {
                unit = "Tf-m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.PoundForceFeet)
            {
                unit = "lb-ft";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Labels are the moment labels with a per-length suffix. The eight units match the
        /// LinearMoment candidates in SetDocumentUnits.
        /// </summary>
        private static bool GetUnitLinearMoment(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.LinearMoment);
            if (revitOption.GetUnitTypeId() == UnitTypeId.NewtonMetersPerMeter)
            {
                unit = "N-m/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.DekanewtonMetersPerMeter)
            {
                unit = "daN-m/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilonewtonMetersPerMeter)
            {
                unit = "kN-m/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.MeganewtonMetersPerMeter)
            {
                unit = "MN-m/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KipFeetPerFoot)
            {
                unit = "kip-ft/ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilogramForceMetersPerMeter)
            {
                unit = "kgf-m/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.TonneForceMetersPerMeter)
            {
                unit = "Tf-m/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.PoundForceFeetPerFoot)
            {
                unit = "lb-ft/ft";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Nine units are recognised, the same nine that SetDocumentUnits lists for LinearForce.
        /// </summary>
        private static bool GetUnitLinearForce(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.LinearForce);
            if (revitOption.GetUnitTypeId() == UnitTypeId.NewtonsPerMeter)
            {
                unit = "N/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.DekanewtonsPerMeter)
            {
                unit = "daN/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilonewtonsPerMeter)
            {
                unit = "kN/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.MeganewtonsPerMeter)
            {
                unit = "MN/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KipsPerFoot)
            {
                unit = "kip/ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilogramsForcePerMeter)
            {
                unit = "kgf/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.TonnesForcePerMeter)
            {
                unit = "Tf/m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.PoundsForcePerFoot)
            {
                unit = "lb/ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KipsPerInch)
            {
                unit = "kip/in";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Eight force units are recognised, matching the Force candidates in SetDocumentUnits.
        /// </summary>
        private static bool GetUnitForce(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Force);
            if (revitOption.GetUnitTypeId() == UnitTypeId.Newtons)
            {
                unit = "N";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Dekanewtons)
            {
                unit = "daN";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Kilonewtons)
            {
                unit = "kN";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Meganewtons)
            {
                unit = "MN";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Kips)
            {
                unit = "kip";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.KilogramsForce)
            {
                unit = "kgf";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.TonnesForce)
            {
                unit = "Tf";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.PoundsForce)
            {
                unit = "lb";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Only UnitTypeId.Currency gets a label, a single dash; any other format for this spec
        /// returns false.
        /// </summary>
        private static bool GetUnitCurrency(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Currency);
            if (revitOption.GetUnitTypeId() == UnitTypeId.Currency)
            {
                unit = "-";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Mixed formats are reported by their main unit: feet with fractional inches gives ft,
        /// fractional inches gives in, and metres with centimetres gives m.
        /// </summary>
        private static bool GetUnitDisplacementDeflection(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Displacement);
            if (revitOption.GetUnitTypeId() == UnitTypeId.Feet)
            {
                unit = "ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.FeetFractionalInches)
            {
                unit = "ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Inches)
            {
                unit = "in";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.FractionalInches)
            {
                unit = "in";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Meters)
            {
                unit = "m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Centimeters)
            {
                unit = "cm";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Millimeters)
            {
                unit = "mm";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.MetersCentimeters)
            {
                unit = "m";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Degrees with minutes is matched but given an empty label, so that format returns false
        /// just like an unlisted unit.
        /// </summary>
        private static bool GetUnitRotation(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Rotation);
            if (revitOption.GetUnitTypeId() == UnitTypeId.Radians)
            {
                unit = "rad";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Gradians)
            {
                unit = "grad";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Degrees)
            {
                unit = "°";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.DegreesMinutes)
            {
                unit = "";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Recognises the same nine units as the Length candidates in SetDocumentUnits, and reports
        /// mixed formats by their main unit.
        /// </summary>
        private static bool GetUnitLength(Document doc, out string unit, out double rounding)
        {
            unit = string.Empty;
            rounding = 0;

            if (doc == null)
            {
                return false;
            }

            FormatOptions revitOption = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
            if (revitOption.GetUnitTypeId() == UnitTypeId.Millimeters)
            {
                unit = "mm";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Centimeters)
            {
                unit = "cm";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Decimeters)
            {
                unit = "dm";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Meters)
            {
                unit = "m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.MetersCentimeters)
            {
                unit = "m";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.FeetFractionalInches)
            {
                unit = "ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Feet)
            {
                unit = "ft";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.Inches)
            {
                unit = "in";
            }

            if (revitOption.GetUnitTypeId() == UnitTypeId.FractionalInches)
            {
                unit = "in";
            }

            rounding = revitOption.Accuracy;
            return !string.IsNullOrEmpty(unit);
        }

        /// <summary>
        /// Looks up the factor table for one spec through the per-document cache, building the
        /// cache entry on first use. Returns true only when a non-empty table exists, so specs
        /// outside the six defined ones give false.
        /// </summary>
        private static bool GetUnits(Document doc, ForgeTypeId unitType, out Dictionary<ForgeTypeId, double> units)
        {
            units = null;

            if (doc == null)
            {
                return false;
            }

            Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>> results = GetDocumentUnits(doc);
            if (!results.IsNullOrEmpty())
            {
                // TryGetValue leaves units null when the spec has no entry, which makes the final
                // check return false.
                results.TryGetValue(unitType, out units);
            }

            return !units.IsNullOrEmpty();
        }

        /// <summary>
        /// Builds the document's entry when the cache is empty or lacks the document's PathName,
        /// and then returns that entry. Each path gets its entry built once and reused. The lock
        /// stops two threads from building or reading the dictionary at the same time.
        /// </summary>
        private static Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>> GetDocumentUnits(Document doc)
        {
            lock (syncUnitCache)
            {
                if (unitCache.IsNullOrEmpty())
                {
                    SetDocumentUnits(doc);
                }
                else if (!unitCache.ContainsKey(doc.PathName))
                {
                    SetDocumentUnits(doc);
                }

                return unitCache[doc.PathName];
            }
        }

        /// <summary>
        /// Rebuilds one document's entry from scratch, removing any old entry first. A temporary
        /// schema with one double field per spec serves as the unit converter. For each spec, the
        /// first compatible candidate becomes the reference unit with factor 1. Each later
        /// candidate gets the value that one reference unit reads as in that unit. The schema and
        /// its entities are erased from the document at the end.
        /// </summary>
        private static void SetDocumentUnits(Document doc)
        {
            if (doc == null)
            {
                return;
            }

            if (unitCache == null)
            {
                unitCache = new Dictionary<string, Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>>>();
            }

            if (unitCache.ContainsKey(doc.PathName))
            {
                unitCache.Remove(doc.PathName);
            }

            unitCache.Add(doc.PathName, new Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>>());

            // A new GUID per call keeps each temporary schema distinct from any earlier one.
            // SetSpec ties every field to its spec, so Entity.Set and Entity.Get convert between
            // units of that spec.
            SchemaBuilder builder = new SchemaBuilder(Guid.NewGuid());
            builder.SetSchemaName("DummySchema");
            foreach (ForgeTypeId unitTypeID in definedUnitType)
            {
                if (unitTypeID != null)
                {
                    builder.AddSimpleField(unitTypeID.ToString(), typeof(double)).SetSpec(unitTypeID);
                }
            }

            Schema schema = builder.Finish();
            Entity entity = new Entity(schema);

            foreach (ForgeTypeId specTypeId in definedUnitType)
            {
                Field field = schema.GetField(specTypeId.ToString());
                if (field == null)
                {
                    continue;
                }

                Dictionary<ForgeTypeId, double> factorDict = new Dictionary<ForgeTypeId, double>();
                // Initial value only: the first accepted unit replaces it before any conversion
                // reads it.
                ForgeTypeId internalUnitTypeID = UnitTypeId.RatioTo1;

                List<ForgeTypeId> supportedUnits = new List<ForgeTypeId>();
                if (specTypeId == SpecTypeId.Length)
                {
                    supportedUnits.Add(UnitTypeId.Millimeters);
                    supportedUnits.Add(UnitTypeId.Centimeters);
                    supportedUnits.Add(UnitTypeId.Decimeters);
                    supportedUnits.Add(UnitTypeId.Meters);
                    supportedUnits.Add(UnitTypeId.MetersCentimeters);
                    supportedUnits.Add(UnitTypeId.FeetFractionalInches);
                    supportedUnits.Add(UnitTypeId.Feet);
                    supportedUnits.Add(UnitTypeId.Inches);
                    supportedUnits.Add(UnitTypeId.FractionalInches);
                }

                if (specTypeId == SpecTypeId.Force)
                {
                    supportedUnits.Add(UnitTypeId.Newtons);
                    supportedUnits.Add(UnitTypeId.Dekanewtons);
                    supportedUnits.Add(UnitTypeId.Kilonewtons);
                    supportedUnits.Add(UnitTypeId.Meganewtons);
                    supportedUnits.Add(UnitTypeId.Kips);
                    supportedUnits.Add(UnitTypeId.KilogramsForce);
                    supportedUnits.Add(UnitTypeId.TonnesForce);
                    supportedUnits.Add(UnitTypeId.PoundsForce);
                }

                if (specTypeId == SpecTypeId.Moment)
                {
                    supportedUnits.Add(UnitTypeId.NewtonMeters);
                    supportedUnits.Add(UnitTypeId.DekanewtonMeters);
                    supportedUnits.Add(UnitTypeId.KilonewtonMeters);
                    supportedUnits.Add(UnitTypeId.MeganewtonMeters);
                    supportedUnits.Add(UnitTypeId.KipFeet);
                    supportedUnits.Add(UnitTypeId.KilogramForceMeters);
                    supportedUnits.Add(UnitTypeId.TonneForceMeters);
                    supportedUnits.Add(UnitTypeId.PoundForceFeet);
                }

                if (specTypeId == SpecTypeId.LinearForce)
                {
                    supportedUnits.Add(UnitTypeId.NewtonsPerMeter);
                    supportedUnits.Add(UnitTypeId.DekanewtonsPerMeter);
                    supportedUnits.Add(UnitTypeId.KilonewtonsPerMeter);
                    supportedUnits.Add(UnitTypeId.MeganewtonsPerMeter);
                    supportedUnits.Add(UnitTypeId.KipsPerFoot);
                    supportedUnits.Add(UnitTypeId.KilogramsForcePerMeter);
                    supportedUnits.Add(UnitTypeId.TonnesForcePerMeter);
                    supportedUnits.Add(UnitTypeId.PoundsForcePerFoot);
                    supportedUnits.Add(UnitTypeId.KipsPerInch);
                }

                if (specTypeId == SpecTypeId.LinearMoment)
                {
                    supportedUnits.Add(UnitTypeId.NewtonMetersPerMeter);
                    supportedUnits.Add(UnitTypeId.DekanewtonMetersPerMeter);
                    supportedUnits.Add(UnitTypeId.KilonewtonMetersPerMeter);
                    supportedUnits.Add(UnitTypeId.MeganewtonMetersPerMeter);
                    supportedUnits.Add(UnitTypeId.KipFeetPerFoot);
                    supportedUnits.Add(UnitTypeId.KilogramForceMetersPerMeter);
                    supportedUnits.Add(UnitTypeId.TonneForceMetersPerMeter);
                    supportedUnits.Add(UnitTypeId.PoundForceFeetPerFoot);
                }

                if (specTypeId == SpecTypeId.Stress)
                {
                    supportedUnits.Add(UnitTypeId.Pascals);
                    supportedUnits.Add(UnitTypeId.Kilopascals);
                    supportedUnits.Add(UnitTypeId.Megapascals);
                    supportedUnits.Add(UnitTypeId.PoundsForcePerSquareInch);
                    supportedUnits.Add(UnitTypeId.Bars);
                    supportedUnits.Add(UnitTypeId.NewtonsPerSquareMeter);
                    supportedUnits.Add(UnitTypeId.DekanewtonsPerSquareMeter);
                    supportedUnits.Add(UnitTypeId.KilonewtonsPerSquareMeter);
                    supportedUnits.Add(UnitTypeId.MeganewtonsPerSquareMeter);
                    supportedUnits.Add(UnitTypeId.KilonewtonsPerSquareCentimeter);
                    supportedUnits.Add(UnitTypeId.NewtonsPerSquareMillimeter);
                    supportedUnits.Add(UnitTypeId.KilonewtonsPerSquareMillimeter);
                    supportedUnits.Add(UnitTypeId.KipsPerSquareFoot);
                    supportedUnits.Add(UnitTypeId.KilogramsForcePerSquareMeter);
                    supportedUnits.Add(UnitTypeId.TonnesForcePerSquareMeter);
                    supportedUnits.Add(UnitTypeId.PoundsForcePerSquareFoot);
                    supportedUnits.Add(UnitTypeId.KipsPerSquareInch);
                }

                // Candidates are tried in list order, so the first compatible one fixes the
                // reference unit. Example for Length: Millimeters gets 1, then 1 mm read in
                // Centimeters gives 0.1 and in Meters gives 0.001.
                foreach (var supportedUnit in supportedUnits)
                {
                    if (field.CompatibleUnit(supportedUnit))
                    {
                        // Filters candidates by the text of their identifier. For Force and Length
                        // a unit containing _PER_ is skipped, and for LinearMoment a unit without
                        // it is skipped.
                        if (supportedUnit.ToString().Contains("_PER_"))
                        {
                            if (specTypeId == SpecTypeId.Force || specTypeId == SpecTypeId.Length)
                            {
                                continue;
                            }


                            if (specTypeId == SpecTypeId.Displacement)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (specTypeId == SpecTypeId.LinearMoment)
                            {
                                continue;
                            }
                        }

                        double factor = 1;
                        if (factorDict.Count == 0)
                        {
                            internalUnitTypeID = supportedUnit;
                            factor = 1;
                        }
                        else
                        {
                            // Storing 1 in the reference unit and reading it back in the candidate
                            // unit makes the entity perform the conversion that yields the factor.
                            entity.Set<double>(specTypeId.ToString(), 1, internalUnitTypeID);
                            factor = entity.Get<double>(specTypeId.ToString(), supportedUnit);
                        }

                        // Add throws on a repeated key, so each candidate list must hold distinct
                        // units.
                        factorDict.Add(supportedUnit, factor);
                    }
                }

                // Every defined spec that has a field gets an entry, even one with an empty table
                // when no candidate was compatible.
                unitCache[doc.PathName].Add(specTypeId, factorDict);
            }

            // Erasing removes the temporary schema and any entities of it, so the document keeps
            // no storage from this lookup.
            doc.EraseSchemaAndAllEntities(schema);
        }

        public static string GetUnitSymbol(ForgeTypeId symbol)
        {
            try
            {
                return "***";
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns a fixed list of units for Length, Area, Volume, Force, LinearForce, AreaForce or
        /// Moment, and an empty list, never null, for any other spec. The lists do not depend on a
        /// document. For Force, LinearForce and Moment they are shorter than the label tables
        /// above. Each call builds a new list, so a caller may change it freely.
        /// </summary>
        public static List<ForgeTypeId> GetDisplayUnits(ForgeTypeId unitType)
        {
            List<ForgeTypeId> allUnits = new List<ForgeTypeId>();
            if (unitType == SpecTypeId.Length)
            {
                allUnits.Add(UnitTypeId.Meters);
                allUnits.Add(UnitTypeId.Centimeters);
                allUnits.Add(UnitTypeId.Millimeters);
                allUnits.Add(UnitTypeId.Feet);
                allUnits.Add(UnitTypeId.FeetFractionalInches);
            }

            if (unitType == SpecTypeId.Area)
            {
                allUnits.Add(UnitTypeId.Acres);
                allUnits.Add(UnitTypeId.Hectares);
                allUnits.Add(UnitTypeId.SquareFeet);
                allUnits.Add(UnitTypeId.SquareMeters);
                allUnits.Add(UnitTypeId.SquareInches);
                allUnits.Add(UnitTypeId.SquareCentimeters);
                allUnits.Add(UnitTypeId.SquareMillimeters);
            }

            if (unitType == SpecTypeId.Volume)
            {
                allUnits.Add(UnitTypeId.CubicYards);
                allUnits.Add(UnitTypeId.CubicFeet);
                allUnits.Add(UnitTypeId.CubicMeters);
                allUnits.Add(UnitTypeId.CubicInches);
                allUnits.Add(UnitTypeId.CubicCentimeters);
                allUnits.Add(UnitTypeId.CubicMillimeters);
                allUnits.Add(UnitTypeId.Liters);
                allUnits.Add(UnitTypeId.UsGallons);
            }

            if (unitType == SpecTypeId.Force)
            {
                allUnits.Add(UnitTypeId.Newtons);
                allUnits.Add(UnitTypeId.Dekanewtons);
                allUnits.Add(UnitTypeId.Kilonewtons);
                allUnits.Add(UnitTypeId.Meganewtons);
                allUnits.Add(UnitTypeId.Kips);
            }

            if (unitType == SpecTypeId.LinearForce)
            {
                allUnits.Add(UnitTypeId.NewtonsPerMeter);
                allUnits.Add(UnitTypeId.DekanewtonsPerMeter);
                allUnits.Add(UnitTypeId.KilonewtonsPerMeter);
                allUnits.Add(UnitTypeId.MeganewtonsPerMeter);
            }

            if (unitType == SpecTypeId.AreaForce)
            {
                allUnits.Add(UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet);
                allUnits.Add(UnitTypeId.Pascals);
                allUnits.Add(UnitTypeId.Kilopascals);
                allUnits.Add(UnitTypeId.Megapascals);
                allUnits.Add(UnitTypeId.PoundsForcePerSquareInch);
                allUnits.Add(UnitTypeId.InchesOfMercury32DegreesFahrenheit);
                allUnits.Add(UnitTypeId.MillimetersOfMercury);
                allUnits.Add(UnitTypeId.Atmospheres);
                allUnits.Add(UnitTypeId.Bars);
                allUnits.Add(UnitTypeId.NewtonsPerSquareMeter);
                allUnits.Add(UnitTypeId.DekanewtonsPerSquareMeter);
                allUnits.Add(UnitTypeId.KilonewtonsPerSquareMeter);
                allUnits.Add(UnitTypeId.MeganewtonsPerSquareMeter);
                allUnits.Add(UnitTypeId.KipsPerSquareFoot);
            }

            if (unitType == SpecTypeId.Moment)
            {
                allUnits.Add(UnitTypeId.NewtonMeters);
                allUnits.Add(UnitTypeId.DekanewtonMeters);
                allUnits.Add(UnitTypeId.KilonewtonMeters);
                allUnits.Add(UnitTypeId.MeganewtonMeters);
            }

            return allUnits;
        }


        #endregion
    }
}
