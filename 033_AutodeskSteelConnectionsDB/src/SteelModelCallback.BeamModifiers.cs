using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnectionsDB.DefaultLengths;
using Autodesk.SteelConnectionsDB.FamilyProfile;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Color = Autodesk.AdvanceSteel.DatabaseServices.Color;
using Matrix3d = Autodesk.AdvanceSteel.Geometry.Matrix3d;
using Plane = Autodesk.Revit.DB.Plane;
using Point3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using Vector3d = Autodesk.AdvanceSteel.Geometry.Vector3d;
using ObjectId = Autodesk.AdvanceSteel.CADLink.Database.ObjectId;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// This class is registered in RVTSteelConnections 
    /// for SteelConnectionsDB - ISteelModelCallback API usage 
    /// </summary>
    internal partial class SteelModelCallback : ISteelModelCallback
    {
        /// <summary>
        /// Retrieves the oriented bounding boxes of all features that modify the physical material
        /// of a specified Advance Steel beam element. This method identifies beam features such as
        /// shortenings and computes their 3D geometry, returning the result in Revit's XYZ format.
        /// Used when direct manipulation of the Advance Steel solid geometry is not feasible.
        /// </summary>
        /// <param name="doc">The Revit document containing the beam.</param>
        /// <param name="id">The ElementId of the beam in Revit.</param>
        /// <param name="planes">Returned bounding boxes encoded by Revit planes. Each plane encodes the 3D space for the intended cut in the form of 3 vectors: the normal vector and two vectors describing the XY plane .</param>
        public void GetBeamModifiersGeometry(Document doc, ElementId id,
            out IList<Autodesk.Revit.DB.Plane> planes)
        {
            // Init the output list
            planes = new List<Autodesk.Revit.DB.Plane>(); // empty means none

            // A null document, a missing element, a missing link or a non-beam object all leave
            // the planes list empty rather than failing.
            if (doc == null)
            {
                return;
            }

            Element e = doc.GetElement(id);
            if (e == null)
            {
                return;
            }

            // An empty fabrication id means the element is not linked to the fabrication model,
            // and the output then stays empty.
            var guid = SteelElementProperties.GetFabricationUniqueID(doc, new Reference(e));
            if (Guid.Empty == guid)
            {
                return;
            }

            // Get the AS beam
            using (FabricationReadOnlyTransaction tr = 
                new FabricationReadOnlyTransaction(doc))
            {
                FilerObject filerObject = SteelModelManager.Instance.GetASObject(doc, guid);
                if (filerObject == null || !filerObject.IsKindOf(FilerObject.eObjectType.kBeam))
                {
                    return;
                }

                Beam asBeam = filerObject as Beam;

                // Track whether the beam lacks native start/end shortenings
                bool noNativeStartShortening = true;
                bool noNativeEndShortening = true;

                // Explore all its features
                IEnumerable<ObjectId> features = asBeam.GetFeatures();

                // Address AS UI-Trick that appears for the beams inside the walls
                Guid beamUniqueId = asBeam.GetUniqueId();
                // This stays null unless the attachments report a UI-trick transform for the beam.
                // When it is present, it is passed into every plane conversion so that the planes
                // follow the displayed beam.
                Transform uiTricksTr = null;
                {
                    SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
                    attachments?.HasUiTrickTransform(beamUniqueId, out uiTricksTr);
                }

                foreach (ObjectId featureId in features)
                {
                    FeatureObject feature = DatabaseManager.Open(featureId) as FeatureObject;
                    if (feature == null)
                        continue;

                    // Native beam shortenings
                    if (feature.IsKindOf(FilerObject.eObjectType.kBeamShortening))
                    {
                        BeamShortening shortening = feature as BeamShortening;
                        // Any end value other than kStart is treated as the end, so a shortening
                        // here only ever clears one of the two flags.
                        if (shortening.End == Beam.eEnd.kStart)
                        {
                            noNativeStartShortening = false;
                        }
                        else
                        {
                            noNativeEndShortening = false;
                        }
                        // Access the feature's reference system and origin
                        Matrix3d axes = shortening.GetEcs(0);
                        // Only the origin and the z axis of the feature system are used; the z
                        // axis serves as the normal of the cutting plane.
                        axes.GetCoordSystem(out var origin, out var xAxis, out var yAxis, out var zAxis);

                        Plane boundingPlane = null;
                        // The plane may stay null, and such planes are skipped, so the list can
                        // come back with fewer entries than there are shortenings.
                        ShorteningUtilities.getRvtPlaneFrom(origin, zAxis, uiTricksTr, out boundingPlane);
                        if (boundingPlane != null)
                            planes.Add(boundingPlane);
                    }
                }

                // Reverse-engineer the native AdvanceSteel beam extensions form the beam fake extensions from Revit
                if (noNativeStartShortening || noNativeEndShortening)
                {
                    // Match the beam with its underlying revit element extensions
                    SteelElementProperties elemProps = SteelElementProperties.GetSteelElementProperties(e);
                    StructuralElementDefinitionData revitElemData = FamilyProfile.DynamicProfiles.GetStructuralElementDefinitionData(doc, e.Id);
                    if (elemProps != null && revitElemData != null)
                    {
                        // GetNeededExtension takes 0 for the start and 1 for the end; the start
                        // and end values must not be swapped here, since the ToP inversion below
                        // is applied to the flags and coordinate systems, not to these values.
                        double startExtension = elemProps.GetNeededExtension(0); // 0 - start, 1 - end
                        double endExtension = elemProps.GetNeededExtension(1);   // 0 - start, 1 - end

                        // Revit shortenings are negated so they compare directly with the needed
                        // extensions; a negative Revit shortening, which lengthens the element,
                        // becomes a positive value here.
                        double startShortening = -revitElemData.StartShortening; // Revit supports also negative values
                        double endShortening = -revitElemData.EndShortening;     // Revit supports also negative values

                        // To compare which end is shortened or extended
                        // in Revit, we need to be aware if the ToP ordering is inverted (SteelConnections')
                        FamilyInstance fi = e as FamilyInstance;
                        bool bToPInverted = ShorteningUtilities.ShouldReverseASBeamFakeExtensionEnd(fi);
                        // When the ToP ordering is inverted, the Revit start matches the Advance
                        // Steel end. The flags are swapped so that each flag describes the same
                        // physical end as the Revit extension it is compared with.
                        if (bToPInverted)
                        {
                            bool bTmp = noNativeEndShortening;
                            noNativeEndShortening = noNativeStartShortening;
                            noNativeStartShortening = bTmp;
                        }

                        // No native start shortening
                        if (noNativeStartShortening)
                        {
                            // Compute a bounding box of an extension the we generated 
                            // - more planar than fake extension -
                            // to be processed as the bounding box for a cut
                            if (startExtension > startShortening)
                            {
                                // Access the feature's reference system and origin
                                Point3d origin;
                                Vector3d xAxis, yAxis, zAxis;
                                // When inverted, the Revit start lies at the Advance Steel end, so
                                // that end's system is read and its x axis is flipped below to
                                // point along the Revit start direction.
                                Matrix3d axes = bToPInverted ? 
                                    asBeam.SysCSEnd 
                                    : asBeam.SysCSStart;
                                axes.GetCoordSystem(out origin, out xAxis, out yAxis, out zAxis);
                                if (bToPInverted)
                                {
                                    xAxis = -xAxis;
                                }

                                // The cut point is moved along the axis by the negated shortening
                                // in millimetres. For example, a Revit start shortening of -0.5 ft
                                // gives 0.5 ft, about 152.4 mm, measured from the origin.
                                Point3d updatedStartPoint = origin
                                    + xAxis * GeometryConversion.ScaleToMM(startShortening);

                                // To create a "virtual" bounding plane, we "virtually" init the normals
                                Plane boundingPlane = null;
                                // The plane normal is the beam axis at this end, so the cut lies
                                // perpendicular to the beam at the shifted start point.
                                ShorteningUtilities.getRvtPlaneFrom(updatedStartPoint, xAxis, uiTricksTr, out boundingPlane);
                                if (boundingPlane != null)
                                    planes.Add(boundingPlane);
                            }
                        }

                        // No native end shortening
                        if (noNativeEndShortening)
                        {
                            // Compute a bounding box of an extension the we generated 
                            // - more planar than fake extension -
                            // to be processed as the bounding box for a cut
                            if (endExtension > endShortening)
                            {
                                // Access the feature's reference system and origin
                                Point3d origin;
                                Vector3d xAxis, yAxis, zAxis;
                                Matrix3d axes = bToPInverted ? 
                                    asBeam.SysCSStart 
                                    : asBeam.SysCSEnd;
                                axes.GetCoordSystem(out origin, out xAxis, out yAxis, out zAxis);

                                // the x-vector of the beam is inverted at the end (is towards the beam middle)
                                if (bToPInverted)
                                {
                                    xAxis = -xAxis;
                                }

                                // The end point is moved against xAxis, the mirror of the start
                                // case, and the plane normal below is -xAxis so it faces away from
                                // the beam body at this end.
                                Point3d updatedEndPoint = origin
                                    - xAxis * GeometryConversion.ScaleToMM(endShortening);

                                // To create a "virtual" bounding plane, we "virtually" init the normals
                                Plane boundingPlane = null;
                                ShorteningUtilities.getRvtPlaneFrom(
                                    updatedEndPoint, 
                                    - xAxis, 
                                    uiTricksTr, 
                                    out boundingPlane);
                                if (boundingPlane != null)
                                    planes.Add(boundingPlane);
                            }
                        }
                       
                    }
                }
            }
        }

        /// <summary>
        /// Returns material-removing void intervals for a beam element inside a structural wall
        /// using only kBeamContourMultiNotch features and BCU hole features.
        /// </summary>
        /// <param name="doc">The Revit document containing the beam.</param>
        /// <param name="id">The ElementId of the beam in Revit.</param>
        /// <param name="beamStartOut">Beam start point.</param>
        /// <param name="beamDirOut">Beam axis direction.</param>
        /// <param name="beamYAxisOut">Beam local y axis.</param>
        /// <param name="beamZAxisOut">Beam local z axis.</param>
        /// <param name="voidIntervals">Interval of removed geometry along the local beam axis.</param>
        public void GetBeamContourCutVoidIntervals(Document doc, ElementId id,
            out XYZ beamStartOut, out XYZ beamDirOut,
            out XYZ beamYAxisOut, out XYZ beamZAxisOut,
            out IList<SteelBeamVoidInterval> voidIntervals)
        {
            // Init outs
            beamStartOut = XYZ.Zero;
            beamDirOut = XYZ.BasisX;
            beamYAxisOut = XYZ.BasisY;
            beamZAxisOut = XYZ.BasisZ;
            voidIntervals = new List<SteelBeamVoidInterval>(); // empty means none

            if (doc == null)
            {
                return;
            }

            Element e = doc.GetElement(id);
            if (e == null)
            {
                return;
            }

            var guid = SteelElementProperties.GetFabricationUniqueID(doc, new Reference(e));
            if (Guid.Empty == guid)
            {
                return;
            }

            using (FabricationReadOnlyTransaction tr =
                new FabricationReadOnlyTransaction(doc))
            {
                FilerObject filerObject = SteelModelManager.Instance.GetASObject(doc, guid);
                if (filerObject == null || !filerObject.IsKindOf(FilerObject.eObjectType.kBeam))
                {
                    return;
                }

                Beam asBeam = filerObject as Beam;

                // Start point is taken from the beam core
                Point3d beamStart = asBeam.GetPointAtStart();
                Point3d beamEnd = asBeam.GetPointAtEnd();
                Vector3d beamDir = beamEnd - beamStart;
                // A beam with coincident start and end points has no axis. In that case the method
                // returns with default axes and no intervals.
                if (beamDir.IsZeroLength())
                    return;
                beamDir.Normalize();

                // Use beam-system axes for local expression of contours/holes
                Matrix3d bcs = asBeam.CS;
                // The Y and Z axes come from the beam CS, while the axis direction comes from the
                // start and end points. Intervals are expressed against this mixed frame.
                bcs.GetCoordSystem(out _, out _, out var beamYAxis, out var beamZAxis);

                // Address AS UI-Trick that appears for the beams inside the walls
                Transform uiTricksTr = null;
                {
                    SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
                    attachments?.HasUiTrickTransform(asBeam.GetUniqueId(), out uiTricksTr);
                }
                // Convert beam start from Advance Steel units to Revit feet
                XYZ originRevit = GeometryConversion.ScaleToFeet(GeometryConversion.ToXYZ(beamStart));
                XYZ dirRevit = GeometryConversion.ToXYZ(beamDir);
                XYZ yAxisRevit = GeometryConversion.ToXYZ(beamYAxis);
                XYZ zAxisRevit = GeometryConversion.ToXYZ(beamZAxis);

                // Only the returned frame is moved by the UI-trick transform. The intervals stay
                // beam-local, which is why they are computed from the untransformed beamStart.
                if (uiTricksTr != null)
                {
                    originRevit = uiTricksTr.OfPoint(originRevit);
                    dirRevit = uiTricksTr.OfVector(dirRevit);
                    yAxisRevit = uiTricksTr.OfVector(yAxisRevit);
                    zAxisRevit = uiTricksTr.OfVector(zAxisRevit);
                }
                beamStartOut = originRevit;
                beamDirOut = dirRevit;
                beamYAxisOut = yAxisRevit;
                beamZAxisOut = zAxisRevit;

                // Only native contour notch and hole features are exposed
                IEnumerable<ObjectId> features = asBeam.GetFeatures();

                foreach (ObjectId featureId in features)
                {
                    FeatureObject feature = DatabaseManager.Open(featureId) as FeatureObject;
                    if (feature == null)
                        continue;

                    // Native contour notch feature
                    if (feature.IsKindOf(FilerObject.eObjectType.kBeamMultiContourNotch))
                    {
                        GetContourNotchInterval(
                            feature as BeamMultiContourNotch,
                            beamStart,
                            beamDir,
                            beamYAxis,
                            beamZAxis,
                            voidIntervals);
                    }
                    // BCU / advance bolt hole feature
                    else if (feature.IsKindOf(FilerObject.eObjectType.kConnectionHoleFeature))
                    {
                        GetHoleFeatureIntervals(
                            feature as ConnectionHoleFeature,
                            beamStart,
                            beamDir,
                            beamYAxis,
                            beamZAxis,
                            voidIntervals);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the beam-axis interval removed by one BeamMultiContourNotch feature.
        /// </summary>
        /// <param name="contourNotch">Contour notch feature.</param>
        /// <param name="beamStart">Beam start in AdvanceSteel units.</param>
        /// <param name="beamDir">Normalized beam axis in AdvanceSteel units.</param>
        /// <param name="beamYAxis">Normalized beam local Y axis in AdvanceSteel units.</param>
        /// <param name="beamZAxis">Normalized beam local Z axis in AdvanceSteel units.</param>
        /// <param name="voidIntervals">Revit void interval list.</param>
        private static void GetContourNotchInterval(
            BeamMultiContourNotch contourNotch,
            Point3d beamStart,
            Vector3d beamDir,
            Vector3d beamYAxis,
            Vector3d beamZAxis,
            IList<SteelBeamVoidInterval> voidIntervals)
        {
            if (contourNotch == null)
                return;

            // Contour polygon vertices
            contourNotch.getContourPolygon(out Point3d[] contourPolygon);

            // At least two vertices are needed to give a nonzero extent along the axis.
            if (contourPolygon == null || contourPolygon.Length < 2)
                return;

            // Compute interval by projecting each polygon vertex on the beam axes.
            double minX = double.MaxValue;
            double maxX = double.MinValue;

            double minY = double.MaxValue;
            double maxY = double.MinValue;

            double minZ = double.MaxValue;
            double maxZ = double.MinValue;

            foreach (Point3d p in contourPolygon)
            {
                Vector3d v = new Vector3d(
                    p.x - beamStart.x,
                    p.y - beamStart.y,
                    p.z - beamStart.z);

                double x = v.DotProduct(beamDir);
                double y = v.DotProduct(beamYAxis);
                double z = v.DotProduct(beamZAxis);

                minX = Math.Min(minX, x);
                maxX = Math.Max(maxX, x);

                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);

                minZ = Math.Min(minZ, z);
                maxZ = Math.Max(maxZ, z);
            }

            // A contour with no extent along the beam, under 1e-6 mm, removes nothing along the
            // axis and is dropped.
            if (maxX - minX < 1e-6)
                return;

            // Return beam-local Revit coordinates.
            // Caller will map origin/dir/yAxis/zAxis to world.
            voidIntervals.Add(new SteelBeamVoidInterval(
                GeometryConversion.ScaleToFeet(minX),
                GeometryConversion.ScaleToFeet(maxX),
                GeometryConversion.ScaleToFeet(minY),
                GeometryConversion.ScaleToFeet(maxY),
                GeometryConversion.ScaleToFeet(minZ),
                GeometryConversion.ScaleToFeet(maxZ)));
        }

        /// <summary>
        /// Maps BCU / advance bolt hole patterns to beam axis intervals.
        /// </summary>
        private static void GetHoleFeatureIntervals(
            ConnectionHoleFeature holeFeature,
            Point3d beamStart,
            Vector3d beamDir,
            Vector3d beamYAxis,
            Vector3d beamZAxis,
            IList<SteelBeamVoidInterval> voidIntervals)
        {
            if (holeFeature == null)
                return;

            Arranger arranger = holeFeature.Arranger;
            if (arranger == null)
                return;

            // Feature CS gives the placement plane of the pattern.
            Matrix3d fcs = holeFeature.CS;
            fcs.GetCoordSystem(out var csOrigin, out var csXAxis, out var csYAxis, out var _);

            // Hole centers in AdvanceSteel coordinates.
            IReadOnlyList<Point3d> patternCenters =
                arranger.Type == Arranger.eArrangerType.kArrangerCircle
                  ? CollectCircularPatternCenters(arranger, csOrigin, csXAxis, csYAxis)
                  : CollectRectangularPatternCenters(arranger, csOrigin, csXAxis, csYAxis);

            if (patternCenters.Count == 0)
                return;

            // Hole radius = actual connection hole radius.
            double holeRadius = holeFeature.Hole.Diameter / 2.0;

            // Local hole-plane vectors in beam coordinates.
            double dX_X = csXAxis.DotProduct(beamDir);
            double dY_X = csYAxis.DotProduct(beamDir);
            // Each half span depends only on orientation, so it is computed once for every hole in
            // the pattern.
            double xHalfSpan = holeRadius * Math.Sqrt(dX_X * dX_X + dY_X * dY_X);

            double dX_Y = csXAxis.DotProduct(beamYAxis);
            double dY_Y = csYAxis.DotProduct(beamYAxis);
            double yHalfSpan = holeRadius * Math.Sqrt(dX_Y * dX_Y + dY_Y * dY_Y);

            double dX_Z = csXAxis.DotProduct(beamZAxis);
            double dY_Z = csYAxis.DotProduct(beamZAxis);
            double zHalfSpan = holeRadius * Math.Sqrt(dX_Z * dX_Z + dY_Z * dY_Z);

            foreach (Point3d center in patternCenters)
            {
                Vector3d v = new Vector3d(
                    center.x - beamStart.x,
                    center.y - beamStart.y,
                    center.z - beamStart.z);

                double axisPos = v.DotProduct(beamDir);
                double yPos = v.DotProduct(beamYAxis);
                double zPos = v.DotProduct(beamZAxis);

                double minX = axisPos - xHalfSpan;
                double maxX = axisPos + xHalfSpan;

                // When the hole plane is perpendicular to the beam axis, both dot products are
                // zero. The span along the axis is then zero and such holes are skipped.
                if (maxX - minX < 1e-6)
                    continue;

                voidIntervals.Add(new SteelBeamVoidInterval(
                    GeometryConversion.ScaleToFeet(minX),
                    GeometryConversion.ScaleToFeet(maxX),
                    GeometryConversion.ScaleToFeet(yPos - yHalfSpan),
                    GeometryConversion.ScaleToFeet(yPos + yHalfSpan),
                    GeometryConversion.ScaleToFeet(zPos - zHalfSpan),
                    GeometryConversion.ScaleToFeet(zPos + zHalfSpan)));
            }
        }

        /// <summary>
        /// Builds absolute circular-pattern hole centers for AdvanceSteel Arranger.
        /// </summary>
        private static IReadOnlyList<Point3d> CollectCircularPatternCenters(
            Arranger arranger,
            Point3d csOrigin,
            Vector3d csXAxis,
            Vector3d csYAxis)
        {
            int numberOfElements = arranger.NumberOfElements;
            double radius = arranger.Radius;

            // A NumberOfElements of zero gives an empty list, which the caller treats as having no
            // holes.
            List<Point3d> centers = new List<Point3d>(numberOfElements);

            for (int i = 0; i < numberOfElements; i++)
            {
                // The holes are spaced evenly around a full circle, starting on the csX axis. For
                // example, 4 elements give angles of 0°, 90°, 180° and 270°.
                double angle = i * 2.0 * Math.PI / numberOfElements;

                Point3d center =
                    csOrigin +
                    csXAxis * (radius * Math.Cos(angle)) +
                    csYAxis * (radius * Math.Sin(angle));

                centers.Add(center);
            }

            return centers;
        }

        /// <summary>
        /// Builds absolute rectangular-pattern hole centers for AdvanceSteel Arranger.
        /// </summary>
        private static IReadOnlyList<Point3d> CollectRectangularPatternCenters(
            Arranger arranger,
            Point3d csOrigin,
            Vector3d csXAxis,
            Vector3d csYAxis)
        {
            int nx = arranger.Nx;
            int ny = arranger.Ny;

            // A count below one in either direction means there is no grid, and an empty list
            // returns early.
            if (nx < 1 || ny < 1)
                return Array.Empty<Point3d>();

            double length = arranger.Length;
            double width = arranger.Width;

            double wx = arranger.Wx;
            double wy = arranger.Wy;

            List<Point3d> centers = new List<Point3d>(nx * ny);

            for (int ix = 0; ix < nx; ix++)
            {
                // The grid is centred on the CS origin, with wx as the edge distance at both ends.
                // For example, with length 200, wx 20 and nx 3, the positions are -80, 0 and 80. A
                // single column sits at 0, which also avoids dividing by zero.
                double xLocal =
                    nx <= 1
                  ? 0.0
                  : -length / 2.0 + wx + ix * (length - 2.0 * wx) / (nx - 1);

                for (int iy = 0; iy < ny; iy++)
                {
                    // The same rule applies across the width, using wy and ny.
                    double yLocal =
                        ny <= 1
                      ? 0.0
                      : -width / 2.0 + wy + iy * (width - 2.0 * wy) / (ny - 1);

                    Point3d center =
                        csOrigin +
                        csXAxis * xLocal +
                        csYAxis * yLocal;

                    centers.Add(center);
                }
            }

            return centers;
        }

        /// <summary>
        /// Creates a new shortening feature in the Advance Steel model for the specified element, based on the provided
        /// document, entities, and pick point.
        /// </summary>
        /// <param name="doc">The Revit document containing the element to be processed. Cannot be null.</param>
        /// <param name="entities">A list of unique identifiers representing the Advance Steel entities involved in the operation. Must contain at
        /// least one element.</param>
        /// <param name="pickPoint">The point in 3D space used to determine the side or location for the beam shortening operation.</param>
        /// <returns>A FilerObject representing the newly created beam shortening within the Advance Steel model, or null if the
        /// operation could not be completed.</returns>
        private FilerObject CreateShortening(Autodesk.Revit.DB.Document doc, 
            IList<Guid> entities,
            Autodesk.Revit.DB.XYZ pickPoint)
        {
            // Return
            FilerObject created = null;

            // Implement the single entity case
            if (entities.Count > 0)
            {
                // Get AS attachments
                SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
                if (attachments != null)
                {
                    // Get corresponding AS object
                    FilerObject asFilerObject = SteelModelManager.Instance.GetASObject(doc, entities[0]);
                    if (asFilerObject != null && asFilerObject.IsKindOf(FilerObject.eObjectType.kBeam))
                    {
                        Beam asBeam = asFilerObject as Beam;
                        // The shortening goes on whichever beam end is nearer to the pick point.
                        Beam.eEnd beamEnd = CalculateBeamEnd(asBeam, pickPoint);
                        // Create shortening and add feature
                        BeamShortening shortening = new BeamShortening(beamEnd, 50);
                        asBeam.AddFeature(shortening);
                        created = shortening;

                        // Lengthen the beam to be able to perform the shortening cut further
                        ElementId revitEntityId = attachments.RevitLink.GetRevitId(entities[0]);
                        Element asRevitElement = doc.GetElement(revitEntityId);

                        // Verify AS authoring CUT can be correctly rendered with real linear material
                        double lengthenStart;
                        double lengthenEnd;
                        // The Revit element is extended only at the end that was shortened, and
                        // only when a positive lengthening is needed, so that the cut can be shown
                        // on real material.
                        ShorteningUtilities.ComputeLengthenNeeds(doc, asRevitElement, out lengthenStart, out lengthenEnd);

                        if (Beam.eEnd.kStart == beamEnd && lengthenStart > 0)
                        {
                            ShorteningUtilities.ApplyExtension(doc, asRevitElement, true, lengthenStart);
                        }

                        if (Beam.eEnd.kEnd == beamEnd && lengthenEnd > 0)
                        {
                            ShorteningUtilities.ApplyExtension(doc, asRevitElement, false, lengthenEnd);
                        }

                      
                    }
                }
            }

            return created;
        }

        /// <summary>
        /// Creates a beam coping feature on the specified Advance Steel beam element based on selection parameters.
        /// </summary>
        /// <param name="doc">The Revit document containing the element to be copied.</param>
        /// <param name="element">The Revit element representing the beam to which the coping feature will be applied.</param>
        /// <param name="entities">A list of unique identifiers for the Advance Steel objects. The first identifier is used to determine the
        /// target beam.</param>
        /// <param name="pickPoint">The point in 3D space used to determine which end and side of the beam the coping should be applied to.</param>
        /// <returns>A FilerObject representing the created beam coping feature in Advance Steel, or null if the operation could
        /// not be completed.</returns>
        private FilerObject CreateBeamCope(Document doc, Element element, IList<Guid> entities, XYZ pickPoint)
        {
            // Return
            FilerObject created = null;

            // Implement the single entity case
            if (entities.Count > 0)
            {
                // Get AS attachments
                SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
                if (attachments != null)
                {
                    // Get corresponding AS object
                    FilerObject asFilerObject = SteelModelManager.Instance.GetASObject(doc, entities[0]);
                    if (asFilerObject != null && asFilerObject.IsKindOf(FilerObject.eObjectType.kBeam))
                    {
                        // Get AS beam and create scoping
                        Beam asBeam = asFilerObject as Beam;
                        // The end and the side both come from the pick point, and the cope size is
                        // fixed at 100 by 20.
                        Beam.eEnd beamEnd = CalculateBeamEnd(asBeam, pickPoint);
                        Beam.eSide beamEndSide = CalculateBeamSide(asBeam, pickPoint);
                        double length = 100.0;
                        double height = 20.0;
                        // Create the AS beam coping
                        BeamNotchEx notch = new BeamNotchEx(beamEnd, beamEndSide, length, height);
                        asBeam.AddFeature(notch);
                        created = notch;
                    }
                }
            }

            return created;
        }

        /// <summary>
        /// Creates a filleting feature on the specified Advance Steel plate element, based on the provided
        /// pick point.
        /// </summary>
        /// <param name="doc">The Revit document containing the element to be copied.</param>
        /// <param name="element">The Revit element representing the Advance Steel plate to which the fillet feature will be applied.</param>
        /// <param name="entities">A list of unique identifiers for the Advance Steel objects. The first identifier is used to determine the
        /// target object for the filleting operation.</param>
        /// <param name="pickPoint">The point in 3D space used to locate the corner or edge where the filleting should be applied.</param>
        /// <returns>A FilerObject representing the created filleting feature in Advance Steel, or null if the operation could
        /// not be completed.</returns>
        private FilerObject CreateCornerCut(Autodesk.Revit.DB.Document doc, 
            Autodesk.Revit.DB.Element element, 
            IList<Guid> entities,
            Autodesk.Revit.DB.XYZ pickPoint)
        {
            // Return
            FilerObject created = null;

            // Implement the single entity case
            if (entities.Count > 0)
            {
                // Get AS attachments
                SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
                if (attachments != null)
                {
                    // Get corresponding AS object
                    FilerObject asFilerObject = SteelModelManager.Instance.GetASObject(doc, entities[0]);

                    // Cut off corner plate Filleting
                    if (asFilerObject != null && asFilerObject.IsKindOf(FilerObject.eObjectType.kPlate))
                    {
                        Plate asPlate = asFilerObject as Plate;
                        // The pick point is converted from Revit feet to millimetres before the
                        // plate looks up the nearest edge and vertex.
                        Point3d handlePoint = GeometryConversion.ScaleToMM(GeometryConversion.ToPoint(pickPoint));

                        if (handlePoint != null)
                        {
                            Int32 iEdge;
                            Int32 iVertex;
                            asPlate.GetEdgeAndVertex(handlePoint, out iEdge, out iVertex);
                            double radius = 15.0;
                            // Only the vertex index that was found is used; the edge index is not
                            // passed on. The fillet radius is fixed at 15.
                            PlateFeatVertFillet filleting = new PlateFeatVertFillet((short)0, (short)iVertex, radius);
                            asPlate.AddFeature(filleting);
                            created = filleting;
                        }
                    }
                }
            }

            return created;
        }

        /// <summary>
        /// Returns the beam end that is closer to the specified point in Advance Steel coordinates.
        /// </summary>
        /// <param name="asBeam">The Advance Steel beam object for which to determine the end point. Cannot be null.</param>
        /// <param name="pickPoint">The point in Revit coordinates used to determine the nearest beam end.</param>
        /// <returns>An eEnd value indicating whether the start or end of the beam is closer to the specified pick point.</returns>
        private Beam.eEnd CalculateBeamEnd(Beam asBeam, XYZ pickPoint)
        {
            Beam.eEnd beamEnd = Beam.eEnd.kStart;
            var mirPoint = GeometryConversion.ScaleToMM(GeometryConversion.ToPoint(pickPoint));
            var asBeamStart = asBeam.GetPointAtStart();
            var asBeamEnd = asBeam.GetPointAtEnd();
            // Distances are compared in millimetres, after the pick point has been converted. On a
            // tie the start is chosen.
            var d0 = mirPoint.DistanceTo(asBeamStart);
            var d1 = mirPoint.DistanceTo(asBeamEnd);
            if (d0 > d1)
            {
                beamEnd = Beam.eEnd.kEnd;
            }

            return beamEnd;
        }

        /// <summary>
        /// Determines whether the pick point lies on the upper or lower side of the specified Advance Steel beam.
        /// </summary>
        /// <param name="asBeam">The Advance Steel beam object to evaluate.</param>
        /// <param name="pickPoint">The point in Revit coordinates to test against the beam system.</param>
        /// <returns>The beam tag side that corresponds to the pick point location.</returns>
        private Beam.eSide CalculateBeamSide(Beam asBeam, XYZ pickPoint)
        {
            Point3d castedPoint;
            Vector3d vX;
            Vector3d vY;
            Vector3d vZ;
            // The coordinate system read here is not used by the side calculation below.
            asBeam.PhysCSStart.GetCoordSystem(out castedPoint, out vX, out vY, out vZ);
            var mirPoint = GeometryConversion.ScaleToMM(GeometryConversion.ToPoint(pickPoint));
            // This call writes the up/down tag on the beam for kThRef from the pick point, and
            // then reads back the side. It therefore changes the beam's tag state as well as
            // querying it.
            asBeam.SetUpDownTag(mirPoint, Beam.eTag.kThRef);
            return asBeam.GetTaggedUpDown(Beam.eTag.kThRef);
        }
    }
}
