using System;
using System.Collections.Generic;
using System.Linq;
using Aec.AlignmentCLR;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Infrastructure.Properties;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using ArgumentNullException = Autodesk.Revit.Exceptions.ArgumentNullException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// An alignment instance.
    /// </summary>
    public class Alignment
    {
        /// <summary>
        /// Element associated with the alignment.
        /// </summary>
        public Element Element
        {
            get
            {
                return Document?.GetElement(AlignmentId);
            }
        }

        /// <summary>
        /// Determines if the alignment is valid.
        /// </summary>
        /// <returns>true if the alignment is valid</returns>
        public bool IsValid()
        {
            // An alignment whose element was deleted or whose document is unsupported reports
            // false here. The property getters below then throw InvalidOperationException.
            if (!Utilities.IsSupportedDocument(Document))
            {
                return false;
            }

            return IsValid(Element);
        }

        /// <summary>
        /// Determines if an element corresponds to a valid revit alignment.
        /// </summary>
        /// <param name="element">Element to check</param>
        /// <returns>true if the element represents an alignment, false otherwise.</returns>
        public static bool IsValid(Element element)
        {
            // Only DirectShape elements in the alignments category count. An element with no
            // category is rejected, not treated as an error.
            if (!(element is DirectShape))
            {
                return false;
            }

            var category = element.Category;
            if (category is null)
            {
                return false;
            }

            return category.BuiltInCategory == BuiltInCategory.OST_Alignments;
        }

        /// <summary>
        /// Get all valid revit alignments in the given Document.
        /// </summary>
        /// <param name="document">The Document to query for alignments.</param>
        /// <returns>A collection of all valid revit alignments in the Document</returns>
        public static ICollection<Alignment> GetAlignments(Document document)
        {
            ICollection<Alignment> allAlignments = new List<Alignment>();
            // A null view id collects across the whole document.
            FilteredElementCollector alignmentCollector = Utilities.AlignmentFilter(document, null);
          
            foreach (Element currentElement in alignmentCollector.ToElements())
            {
                // Get throws for elements that fail IsValid and returns null when no GUID is
                // stored. Only the null case is filtered here.
                Alignment alignment = Get(currentElement);
                if (alignment != null)
                {
                    allAlignments.Add(alignment);
                }
            }

            return allAlignments;
        }

        /// <summary>
        /// Get all valid revit alignments in the given View.
        /// </summary>
        /// <param name="view">The View to query for alignments.</param>
        /// <returns>A collection of all valid revit alignments in the View</returns>
        public static ICollection<Alignment> GetAlignments(View view)
        {
            ICollection<Alignment> allAlignments = new List<Alignment>();
            FilteredElementCollector alignmentCollector = Utilities.AlignmentFilter(view.Document, view.Id);

            foreach (Element currentElement in alignmentCollector.ToElements())
            {
                Alignment alignment = Get(currentElement);
                if (alignment != null)
                {
                    allAlignments.Add(alignment);
                }
            }

            return allAlignments;
        }

        /// <summary>
        /// GUID for the alignment.
        /// </summary>
        public System.Guid GUID
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return new System.Guid(AlignmentSchema.GetGUID(Element));
            }
        }

        /// <summary>
        /// Alignment's name.
        /// </summary>
        public string Name
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return Element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_NAME).AsString();
            }
        }

        /// <summary>
        /// Alignment's description.
        /// </summary>
        public string Description
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return Element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_DESCRIPTION).AsString();
            }
        }

        /// <summary>
        /// Alignment's starting station.
        /// </summary>
        public double StartStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return Utilities.GetAlignmentStartStation(Element);
            }
        }

        /// <summary>
        /// Alignment's ending station.
        /// </summary>
        public double EndStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return Utilities.GetAlignmentEndStation(Element);
            }
        }

        /// <summary>
        /// Alignment's displayed starting station.
        /// </summary>
        public double DisplayedStartStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return Element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_DISPLYED_START_STATION).AsDouble();
            }
        }

        /// <summary>
        /// Alignment's displayed ending station.
        /// </summary>
        public double DisplayedEndStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new InvalidOperationException("Invalid alignment");
                }

                return Element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_DISPLYED_END_STATION).AsDouble();
            }
        }

        /// <summary>
        /// Get the alignment's horizontal curve endpoints along the displayed segment.
        /// </summary>
        /// <returns> 
        /// An annotated list of representative horizontal curve endpoints along the displayed extents.
        /// The list will contain at least 2 endpoints: one for the alignment's
        /// start and one for its end.  When the alignment includes curved segments,
        /// the horizontal curve endpoints include additional endpoints for the start
        /// and end of the arcs (spirals are not currently supported).  The endpoints
        /// also contain the horizontal curve types for the respective segments
        /// before and after the endpoint.
        /// </returns>
        public IList<HorizontalCurveEndpoint> GetDisplayedHorizontalCurveEndpoints()
        {
            // Both displayed stations are converted to distances on the scaled alignment before
            // the endpoint data is fetched, because that data is queried by distance.
            using (var scaledAlignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                var startDistance = scaledAlignment.GetDistanceAtStation(DisplayedStartStation);
                var endDistance = scaledAlignment.GetDistanceAtStation(DisplayedEndStation);
                IList<Tuple<double, Vec3d, HCurveType, HCurveType>> endsData;
                endsData = RevitAlignmentData.GetDisplayedHorizontalCurveEndsData(scaledAlignment,
                                                                                  startDistance, endDistance);

                IList<HorizontalCurveEndpoint> endpoints = new List<HorizontalCurveEndpoint>();
                foreach (var endData in endsData)
                {
                    var endpoint = new HorizontalCurveEndpoint();
                    // Only the station and the two curve types are copied into each endpoint. The
                    // point in Item2 is not used.
                    endpoint.Station = endData.Item1;
                    endpoint.PreviousCurveType
                        = HorizontalCurveEndpoint.ToHorizontalCurveType(endData.Item3);
                    endpoint.NextCurveType
                        = HorizontalCurveEndpoint.ToHorizontalCurveType(endData.Item4);
                    endpoints.Add(endpoint);
                }
                return endpoints;
            }
        }

        /// <summary>
        /// Get an Alignment from a document.
        /// </summary>
        /// <param name="document">The document containing the alignment.</param>
        /// <param name="guid">The alignment guid.</param>
        /// <returns>The alignment with the given GUID if found, or NULL.</returns>
        public static Alignment Get(Document document, System.Guid guid)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (!Utilities.IsSupportedDocument(document))
            {
                throw new InvalidOperationException("unsupported document");
            }

            FilteredElementCollector collector = Utilities.AlignmentFilter(document, null);

            foreach (Element currentElement in collector.ToElements())
            {
                // The lookup is a linear scan over all alignment elements, comparing the
                // lowercase, hyphenated Guid string to the stored GUID text. The first match wins,
                // so a duplicate GUID resolves to whichever element the collector returns first.
                string guidParam = AlignmentSchema.GetGUID(currentElement);
                if (guid.ToString().CompareTo(guidParam) == 0)
                {
                    return new Alignment { Document = document, AlignmentId = currentElement.Id };
                }
            }

            return null;
        }

        /// <summary>
        /// Get an alignment from an Element corresponding to a valid Revit alignment.
        /// </summary>
        /// <param name="alignmentElement">An Element corresponding to a Revit alignment.</param>
        /// <returns>An alignment from the Element</returns>
        public static Alignment Get(Element alignmentElement)
        {
            if (!IsValid(alignmentElement))
            {
                throw new ArgumentException("Invalid alignment element.", nameof(alignmentElement));
            }

            // An element that passes IsValid but has no stored GUID yields null instead of
            // throwing. GetAlignments relies on this to skip such elements.
            string guid = AlignmentSchema.GetGUID(alignmentElement);
            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }

            // The result is found again by GUID across the whole document, so if another element
            // carries the same GUID, the returned alignment may wrap that element instead.
            return Get(alignmentElement.Document, new Guid(guid));
        }
        
        internal static bool MatchesDocumentStationingUnits(Element alignmentElement)
        {
            // The units recorded when the geometry was last written are compared by name with the
            // document's current stationing units.
            var geometryStationingUnits =
                new ForgeTypeId
                (
                    AlignmentSchema.GetGeometryStationingUnits(alignmentElement)
                );

            var documentStationingUnits =
                Utilities.GetStationingUnitsType(alignmentElement.Document);

            return geometryStationingUnits.NameEquals(documentStationingUnits);
        }
        
        // Element ID holding alignment data.
        private ElementId AlignmentId { get; set; } = ElementId.InvalidElementId;

        private Alignment()
        {
        }

        // Document containing the alignment.
        private Document Document { get; set; }

        internal static Alignment CreateAlignment(Document document, AlignmentData alignmentData)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (alignmentData == null)
            {
                throw new ArgumentNullException(nameof(alignmentData));
            }

            if (!Utilities.IsSupportedDocument(document))
            {
                throw new InvalidOperationException("unsupported document");
            }

            var alignment = CreateAlignmentElement(document, alignmentData);
            if (alignment == null)
            {
                return null;
            }

            
            return new Alignment { Document = document, AlignmentId = alignment.Id };
        }

        internal static void UpdateAlignment(Document document, AlignmentData data)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (!Utilities.IsSupportedDocument(document))
            {
                throw new InvalidOperationException("Unsupported document");
            }

            RevitAlignmentData alignmentData = new RevitAlignmentData(document, data);
            // If the GUID from the data matches no alignment in the document, the update does
            // nothing. No new element is created here.
            Alignment alignment = Get(document, new Guid(alignmentData.GUID));
            if (alignment == null)
            {
                return;
            }

            // GetTypeId is called before the null check, so an element that is not a DirectShape
            // fails at this call instead of reaching the InvalidOperationException below.
            DirectShape alignmentElement = alignment.Element as DirectShape;
            DirectShapeType alignmentType
                = document.GetElement(alignmentElement.GetTypeId()) as DirectShapeType;
            if (alignmentElement == null || alignmentType == null)
            {
                throw new InvalidOperationException("Invalid alignment");
            }

            // The old displayed extents are stored as distances, not stations, so they can be
            // compared with the incoming AlignmentData, which also carries distances.
            var oldData = new AlignmentData
            {
                JSON = AlignmentSchema.GetJSON(alignmentElement),
                DisplayedStartDistance =
                    Utilities.GetDistanceAtStation(alignmentElement, alignment.DisplayedStartStation),
                DisplayedEndDistance =
                    Utilities.GetDistanceAtStation(alignmentElement, alignment.DisplayedEndStation)
            };

            // Don't update if nothing changed and doc matches alignment units
            if (oldData.Equals(data) && MatchesDocumentStationingUnits(alignmentElement))
            {
                return;
            }

            // The type's drafting-view shape is rebuilt from the 2D curves and points. The model
            // shape is then replaced with the 3D points followed by the 3D curves.
            var viewShapeBuilder = new ViewShapeBuilder(DirectShapeTargetViewType.DraftingView);
            foreach (var geometry in alignmentData.TypeCurves2d)
            {
                 viewShapeBuilder.AddCurve(geometry as Curve);
            }
            foreach (var geometry in alignmentData.Points2d)
            {
                viewShapeBuilder.AddPoint(geometry as Point);
            }
            alignmentType.SetShape(viewShapeBuilder);
            var elementGeometry = new List<GeometryObject>(alignmentData.Points3d).Concat(alignmentData.TypeCurves3d);
            alignmentType.SetShape(elementGeometry.ToList());

            string guid = alignmentData.GUID;
            var dsLibrary = DirectShapeLibrary.GetDirectShapeLibrary(document);
            var dsDefinitionTypeId = dsLibrary.FindDefinitionType(guid);
            // The definition is registered only when the GUID is not in the library yet.
            // Registering an existing GUID again is avoided, and new instance geometry is created
            // against that definition.
            if (dsDefinitionTypeId == ElementId.InvalidElementId)
            {
                dsLibrary.AddDefinitionType(guid, alignmentType.Id);
            }

            // Instance geometry is created from the library definition under this GUID with the
            // new transform, so the type shapes must be set before this call.
            IList<GeometryObject> updatedElementGeometry = DirectShape.CreateGeometryInstance(document, guid, alignmentData.InstanceTrf);
            alignmentElement.SetShape(updatedElementGeometry);

            // The current document stationing units are recorded, so a later update can compare
            // against them and skip work only while the units still match.
            AlignmentSchema.SetGeometryStationingUnits(alignmentElement, Utilities.GetStationingUnitsType(document).TypeId);
            AlignmentSchema.SetJSON(alignmentElement, alignmentData.JSON);
            AlignmentSchema.SetGUID(alignmentElement, alignmentData.GUID);
            AlignmentCell.SetName(alignmentElement, alignmentData.Name);
            AlignmentCell.SetDescription(alignmentElement, alignmentData.Description);
            // The displayed stations are converted from distances after SetJSON, so the conversion
            // uses the new geometry rather than the stored old geometry.
            AlignmentCell.SetDisplayedStartStation(alignmentElement, Utilities.GetStationAtDistance(alignmentElement, alignmentData.DisplayedStartDistance));
            AlignmentCell.SetDisplayedEndStation(alignmentElement, Utilities.GetStationAtDistance(alignmentElement, alignmentData.DisplayedEndDistance));
        }

        // Create an alignment element for the given alignment data in the given document
        private static DirectShape CreateAlignmentElement
            (Document doc, AlignmentData alignmentData)
        {
            RevitAlignmentData alignmentInfo = new RevitAlignmentData(doc, alignmentData);

            var alignmentTypeName = Resources.AlignmentTypeName;
            var typeOptions = new DirectShapeTypeOptions();
            // Duplicate type names are not allowed for the alignment type created here.
            typeOptions.AllowDuplicateNames = false;
            var alignmentType = DirectShapeType.Create(doc, alignmentTypeName, new ElementId(BuiltInCategory.OST_Alignments), typeOptions);
            alignmentType.AppendShape(new List<GeometryObject>(alignmentInfo.TypeCurves3d), DirectShapeTargetViewType.Model);
            alignmentType.AppendShape(new List<GeometryObject>(alignmentInfo.Points3d), DirectShapeTargetViewType.Model);
            alignmentType.AppendShape(new List<GeometryObject>(alignmentInfo.TypeCurves2d), DirectShapeTargetViewType.DraftingView);
            alignmentType.AppendShape(new List<GeometryObject>(alignmentInfo.Points2d), DirectShapeTargetViewType.DraftingView);

            string guid = alignmentInfo.GUID;
            DirectShapeLibrary dsLibrary = DirectShapeLibrary.GetDirectShapeLibrary(doc);
            // The definition is registered under the alignment GUID before the instance is
            // created, because CreateElementInstance looks the definition up by that GUID.
            dsLibrary.AddDefinitionType(guid, alignmentType.Id);

            DirectShape alignment = DirectShape.CreateElementInstance
            (
                doc,
                alignmentType.Id,
                new ElementId(BuiltInCategory.OST_Alignments),
                guid,
                alignmentInfo.InstanceTrf
            );

            alignment.ApplicationId = Resources.DefaultAlignmentApplicationId;
            alignment.ApplicationDataId = Resources.DefaultAlignmentApplicationDataId;

            // The instance is locked against move, copy, lock and type change, so its placement
            // stays tied to the stored alignment data. Tagging along the curve stays allowed.
            var options = alignment.GetOptions();
            options.AllowsChangeTypeId = false;
            options.AllowsCopy = false;
            options.AllowsLock = false;
            options.AllowsMove = false;
            options.PresentationType = PresentationTypeInternal.Normal;
            options.AllowsTagAlongCurve = true;
            alignment.SetOptions(options);

            AlignmentSchema.SetGeometryStationingUnits(alignment, Utilities.GetStationingUnitsType(doc).TypeId);
            AlignmentSchema.SetJSON(alignment, alignmentInfo.JSON);
            AlignmentSchema.SetGUID(alignment, alignmentInfo.GUID);
            // The cell must be attached before the name, description and displayed stations are
            // written to it.
            AlignmentCell.AttachCell(alignment);
            AlignmentCell.SetName(alignment, alignmentInfo.Name);
            AlignmentCell.SetDescription(alignment, alignmentInfo.Description);
            // Stations are computed after SetJSON on this element, so the distance-to-station
            // conversion reads the geometry just stored.
            AlignmentCell.SetDisplayedStartStation(alignment, Utilities.GetStationAtDistance(alignment, alignmentInfo.DisplayedStartDistance));
            AlignmentCell.SetDisplayedEndStation(alignment, Utilities.GetStationAtDistance(alignment, alignmentInfo.DisplayedEndDistance));

            return alignment;
        }

        /// <summary>
        /// Get the station along the alignment that is closest to the given point.
        /// </summary>
        /// <param name="point">Point</param>
        /// <returns>Closest station along the alignment</returns>
        public double GetClosestStation(XYZ point)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                double param;
                XYZ pointOnAlignment;
                double station;
                var status = AlignmentServer.ValuesByPoint(alignment, Document, point, out param, out pointOnAlignment, out station);
                if (status != AlignmentServiceStatus.OK)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }
                return station;
            }
        }

        /// <summary>
        /// Get the point on the alignment that is closest to the given point.
        /// </summary>
        /// <param name="point">Point</param>
        /// <returns>Closest point along the alignment</returns>
        public XYZ GetClosestPoint(XYZ point)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                double param;
                XYZ pointOnAlignment;
                double station;
                var status = AlignmentServer.ValuesByPoint(alignment, Document, point, out param, out pointOnAlignment, out station);
                if (status != AlignmentServiceStatus.OK)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }
                return pointOnAlignment;
            }
        }

        /// <summary>
        /// Get the point on the alignment that corresponds to the given station.
        /// </summary>
        /// <param name="station">Station</param>
        /// <returns>Point along the alignment that corresponds to the given station</returns>
        public XYZ GetPointAtStation(double station)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                // A station is accepted only within the displayed range, with tolerance from
                // MathComparisonUtils, not within the full start-to-end range.
                if (MathComparisonUtils.IsGreaterThan(station, DisplayedEndStation) || MathComparisonUtils.IsLessThan(station, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(station));
                }

                XYZ pointOnAlignment;
                double distanceAlong;
                var status = AlignmentServer.ValuesByStation(alignment, Document, station, out pointOnAlignment, out distanceAlong);
                if (status != AlignmentServiceStatus.OK)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }
                return pointOnAlignment;
            }
        }

        /// <summary>
        /// Get the distance along the alignment from one station to
        /// the other along the alignment curvature.
        /// </summary>
        /// <param name="fromStation">Starting station</param>
        /// <param name="toStation">Ending station</param>
        /// <returns>Distane from starting station to ending station</returns>
        public double GetDistance(double fromStation, double toStation)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(fromStation, DisplayedEndStation) || MathComparisonUtils.IsLessThan(fromStation, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(fromStation));
                }
                if (MathComparisonUtils.IsGreaterThan(toStation, DisplayedEndStation) || MathComparisonUtils.IsLessThan(toStation, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(toStation));
                }

                XYZ pointOnAlignment;
                double fromDistanceAlong;
                var status = AlignmentServer.ValuesByStation(alignment, Document, fromStation, out pointOnAlignment, out fromDistanceAlong);
                if (status != AlignmentServiceStatus.OK)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }

                double toDistanceAlong;
                status = AlignmentServer.ValuesByStation(alignment, Document, toStation, out pointOnAlignment, out toDistanceAlong);
                if (status != AlignmentServiceStatus.OK)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }

                // The result is signed. If toStation lies before fromStation the distance is
                // negative, for example distances 120 and 80 give -40.
                return toDistanceAlong - fromDistanceAlong;
            }
        }

        //
        // Get the vertical curve and parameter at the given 2D station
        //
        private bool GetVerticalParam(Alignment3d alignment, double station, ref VCurve vCurve, ref double param)
        {
            // Tangent and normal queries need a vertical profile. An alignment without one fails
            // with the same internal error message.
            if (alignment.Vertical == null)
            {
                throw new InvalidOperationException("Internal error getting alignment data.");
            }

            XYZ pointOnAlignment;
            double distanceAlong;
            var status = AlignmentServer.ValuesByStation(alignment, Document, station, out pointOnAlignment, out distanceAlong);
            if (status != AlignmentServiceStatus.OK)
            {
                return false;
            }

            StatusCode sc = alignment.Vertical.GetCurveAtDistance(distanceAlong, vCurve);
            if (!Utilities.Succeeded(sc, nameof(GetVerticalParam)))
            {
                return false;
            }

            // The vertical curve lives in a 2D plane of distance along and elevation. For example,
            // distance 50 at elevation 12.5 becomes (50, 12.5).
            Vec2d verticalPLVTPoint = new Vec2d { X = distanceAlong, Y = pointOnAlignment.Z };
            bool haveParam = vCurve.GetParamAtPoint(verticalPLVTPoint, ref param, null);
            // A parameter outside 0 to 1 means the point does not lie on the found vertical curve
            // segment, so this is treated as failure.
            if (!haveParam || param < 0 || param > 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the normalized vertical curve tangent at the given station.
        /// The vertical tangent is expressed as a 2D vector: horizontal distance along, and elevation.
        /// </summary>
        /// <param name="station">The station along the alignment.</param>
        /// <returns>The normalized vertical curve tangent</returns>
        public XYZ GetVCurveTangentAtStation(double station)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, DisplayedEndStation) || MathComparisonUtils.IsLessThan(station, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(station));
                }

                VCurve vCurve = new VCurve();
                // The -1 start value lies outside 0 to 1, so a parameter that was never set would
                // fail the range check in GetVerticalParam.
                double param = -1.0;
                if (!GetVerticalParam(alignment, station, ref vCurve, ref param))
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }

                Vec2d tangent = new Vec2d();
                bool haveTangent = vCurve.GetTangent(param, tangent);
                if (!haveTangent)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }

                // X holds the along-distance component and Y the elevation component. Z is always
                // zero because this is a 2D profile vector.
                return new XYZ(tangent.X, tangent.Y, 0);
            }
        }

        /// <summary>
        /// Get the normalized vertical curve normal at the given station.
        /// The vertical normal is expressed as a 2D vector: horizontal distance along, and elevation.
        /// </summary>
        /// <param name="station">The station along the alignment.</param>
        /// <returns>The vertical curve normal</returns>
        public XYZ GetVCurveNormalAtStation(double station)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, DisplayedEndStation) || MathComparisonUtils.IsLessThan(station, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(station));
                }

                VCurve vCurve = new VCurve();
                double param = -1.0;
                if (!GetVerticalParam(alignment, station, ref vCurve, ref param))
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }

                Vec2d normal = new Vec2d();
                bool haveNormal = vCurve.GetNormal(param, normal);
                if (!haveNormal)
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }

                return new XYZ(normal.X, normal.Y, 0);
            }
        }

        /// <summary>
        /// Get the normalized horizontal curve tangent at the given station.
        /// The horizontal tangent is expressed as a 3D vector; in this case, the Z component should always be zero.
        /// </summary>
        /// <param name="station">The station along the alignment.</param>
        /// <returns>The normalized horizontal curve tangent</returns>
        public XYZ GetHCurveTangentAtStation(double station)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, DisplayedEndStation) || MathComparisonUtils.IsLessThan(station, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(station));
                }

                var distance = alignment.GetDistanceAtStation(station);
                Vec3d pointOnAlignment = new Vec3d();
                Vec3d tangent = new Vec3d();
                var stat = alignment.GetPointAtDistance(distance, pointOnAlignment, tangent);
                if (!Utilities.Succeeded(stat, nameof(GetHCurveTangentAtStation)))
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }
                // The elevation component of the tangent is dropped before normalizing, so the
                // result stays a unit horizontal vector even on a grade. For example, (3, 4, 2)
                // becomes (0.6, 0.8, 0).
                var horizTangent = new XYZ(tangent.X, tangent.Y, 0);
                return horizTangent.Normalize();
            }
        }

        /// <summary>
        /// Get the normalized horizontal curve normal at the given station.
        /// The horizontal normal is expressed as a 3D vector; in this case, the Z component should always be zero.
        /// </summary>
        /// <param name="station">The station along the alignment.</param>
        /// <returns>The normalized horizontal curve normal</returns>
        public XYZ GetHCurveNormalAtStation(double station)
        {
            using (var alignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, DisplayedEndStation) || MathComparisonUtils.IsLessThan(station, DisplayedStartStation))
                {
                    throw new ArgumentException("Argument is out of bounds.", nameof(station));
                }

                var distance = alignment.GetDistanceAtStation(station);
                Vec3d pointOnAlignment = new Vec3d();
                Vec3d tangent = new Vec3d();
                var stat = alignment.GetPointAtDistance(distance, pointOnAlignment, tangent);
                if (!Utilities.Succeeded(stat, nameof(GetHCurveNormalAtStation)))
                {
                    throw new InvalidOperationException("Internal error getting alignment data.");
                }
                // The perpendicular is taken from the full tangent, and then its Z is dropped and
                // the result normalized.
                var normalVec = Alignment3d.GetPerpendicular(tangent);
                var horizNormal = new XYZ(normalVec.X, normalVec.Y, 0);
                return horizNormal.Normalize();
            }
        }
    }
}
