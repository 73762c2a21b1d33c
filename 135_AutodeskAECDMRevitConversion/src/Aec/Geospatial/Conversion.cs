/*
 * Maps Revit geolocation data onto AECDM geospatial components through a family of To extension
 * overloads. Each overload takes a Converting<T> whose From is the Revit value and whose Context
 * gives ids and further wrappers, and the overload is chosen by T at compile time. Two
 * element-typed entry points dispatch a SiteLocation, ProjectLocation or BasePoint to its typed
 * overload. The site and project paths ask Revit's GeoTransformsProvider to re-express the
 * geolocation in metres and degrees, or in a forced linear unit in debug mode. They then build a
 * shared GeolocationData and add the fields of the Basic, Advanced, Engineering or Derived
 * variant.
 */
using Autodesk.AECDM.DataTypes.Aec.Geospatial;
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.RevitConversion.Math;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Geolocation;
using Autodesk.Revit.DB.Geolocation.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using AECDMCoordinateReferenceSystem = Autodesk.AECDM.DataTypes.Aec.Geospatial.CoordinateReferenceSystem;
using RevitCoordinateReferenceSystem = Autodesk.Revit.DB.Geolocation.CoordinateReferenceSystem;
using RevitGeolocationBoundingBox = Autodesk.Revit.DB.Geolocation.GeolocationBoundingBox;
using RevitGeographicalCoordinate = Autodesk.Revit.DB.Geolocation.GeographicalCoordinate;
using CrsEncodingType = Autodesk.Revit.DB.Geolocation.CrsEncodingType;
using AECDMCrsEncodingType = Autodesk.AECDM.DataTypes.Aec.Geospatial.CrsEncodingType;
using RevitBasicGeolocation = Autodesk.Revit.DB.Geolocation.BasicGeolocation;
using RevitAdvancedGeolocation = Autodesk.Revit.DB.Geolocation.AdvancedGeolocation;
using RevitEngineeringGeolocation = Autodesk.Revit.DB.Geolocation.EngineeringGeolocation;
using AECDMBasicGeolocation = Autodesk.AECDM.DataTypes.Aec.Geospatial.BasicGeolocation;
using AECDMAdvancedGeolocation = Autodesk.AECDM.DataTypes.Aec.Geospatial.AdvancedGeolocation;
using AECDMEngineeringGeolocation = Autodesk.AECDM.DataTypes.Aec.Geospatial.EngineeringGeolocation;
using AECDMDerivedGeolocation = Autodesk.AECDM.DataTypes.Aec.Geospatial.DerivedGeolocation;
using Reference = Autodesk.AECDM.DataTypes.Data.Reference;
using GeolocationData = Autodesk.AECDM.DataTypes.Aec.Geospatial.GeolocationData;

namespace Autodesk.AECDM.RevitConversion.Aec.Geospatial
{
    public static class Conversion
    {
        /// <summary>
        /// Determine whether the conversion of geolocation lengths and angles
        /// into metric units must be disabled for debugging purposes.
        /// </summary>
        private static bool DisableAECDMConversionToMetric()
        {
            // When this flag is set, both geolocation paths pass the geolocation's own linear unit
            // to getAECDMUnits, so lengths are not moved to metres.
            return Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DisableAECDMGeolocationConversionToMetric");
        }

        /// <summary>
        /// Build unit-conversion options in AECDM metric units, unless a unit is forced.
        /// </summary>
        private static UnitConversionOptions getAECDMUnits(
            ForgeTypeId? forcedLinearUnit = null,
            ForgeTypeId? forcedAngleUnit = null)
        {
            var result = new UnitConversionOptions();

            // A forced linear unit wins over the metre default. Both callers pass null for the
            // angle unit, so angles are always requested in degrees; only the linear unit can
            // differ.
            result.SetLinearUnit(
                forcedLinearUnit is not null
                    ? forcedLinearUnit
                    : UnitTypeId.Meters);

            result.SetAngleUnit(
                forcedAngleUnit is not null
                    ? forcedAngleUnit
                    : UnitTypeId.Degrees);

            return result;
        }

        private static void To(
            this Converting<CrsEncodingType> convertingRevitEncodingType,
            out AECDMCrsEncodingType geoEncodingType)
        {
            // Only Proj4 and WellKnownText have an AECDM counterpart. Any other value reaches the
            // default branch and throws, which aborts the CRS map conversion that calls this.
            var revitEncodingType = convertingRevitEncodingType.From;

            switch (revitEncodingType)
            {
                case CrsEncodingType.Proj4:
                    geoEncodingType = AECDMCrsEncodingType.Proj4;
                    break;

                case CrsEncodingType.WellKnownText:
                    geoEncodingType = AECDMCrsEncodingType.WellKnownText;
                    break;

                default:
                    throw new NotSupportedException(
                        $"Unsupported CRS encoding type: {revitEncodingType}");
            }
        }

        private static void To(
            this Converting<ScaleFactorEstimationMethod> convertingRevitScaleMethod,
            out ScaleEstimationMethodEnum geoScaleMethod)
        {
            // Each of the three Revit estimation methods maps to the AECDM member of the same
            // name. An unmapped value throws NotSupportedException and stops the Advanced
            // geolocation branch.
            var revitScaleMethod = convertingRevitScaleMethod.From;

            switch (revitScaleMethod)
            {
                case ScaleFactorEstimationMethod.UseSpecificCenter:
                    geoScaleMethod = ScaleEstimationMethodEnum.UseSpecificCenter;
                    break;

                case ScaleFactorEstimationMethod.UseAverage:
                    geoScaleMethod = ScaleEstimationMethodEnum.UseAverage;
                    break;

                case ScaleFactorEstimationMethod.MatchToPointScale:
                    geoScaleMethod = ScaleEstimationMethodEnum.MatchToPointScale;
                    break;

                default:
                    throw new NotSupportedException(
                        $"Unsupported scale factor estimation method: {revitScaleMethod}");
            }
        }

        private static void To(
            this Converting<IDictionary<CrsEncodingType, string>> convertingCrsEncodingMap,
            out CrsEncodingSet crsEncondingSet)
        {
            IDictionary<CrsEncodingType, string> revitCrsEncodingMap = convertingCrsEncodingMap.From;
            AECDMContext context = convertingCrsEncodingMap.Context;

            // Sized to the Revit map and compared ordinally. Each key is the Revit enum's name,
            // for example "Proj4", so the resulting set is keyed by the source encoding name.
            var crsEncondingSetMap =
                new Dictionary<string, AECDMCoordinateReferenceSystem>(
                    revitCrsEncodingMap.Count,
                    StringComparer.Ordinal);

            foreach (KeyValuePair<CrsEncodingType, string> entry in revitCrsEncodingMap)
            {
                CrsEncodingType revitEncodingType = entry.Key;
                // A null encoding string is stored as an empty string rather than rejected.
                string encodingValue = entry.Value ?? string.Empty;

                // The key is converted before anything is added for it, so an unsupported encoding
                // type throws with the set still incomplete.
                To(context.Convert(revitEncodingType), out AECDMCrsEncodingType geoEncodingType);

                var crs = new AECDMCoordinateReferenceSystem(
                    geoEncodingType,
                    encodingValue);

                string encodingTypeKey = revitEncodingType.ToString();

                // TryAdd fails only when an encoding name is already present. That case throws, so
                // a later entry never silently overwrites an earlier one.
                if (!crsEncondingSetMap.TryAdd(
                        encodingTypeKey,
                        crs))
                {
                    throw new InvalidOperationException(
                        "Duplicate CRS encoding detected: " + encodingTypeKey);
                }
            }

            // An empty Revit map yields an empty set, not null. This is why the Advanced branch
            // checks Count itself before it converts the optional vertical CRS.
            crsEncondingSet = new CrsEncodingSet(crsEncondingSetMap);
        }

        private static void To(
            this Converting<RevitGeolocationBoundingBox> convertingBoundingBox,
            out BoundingBox3d extent)
        {
            RevitGeolocationBoundingBox revitExtent = convertingBoundingBox.From;
            AECDMContext context = convertingBoundingBox.Context;

            // Min and Max are converted separately and passed on in that order; nothing here
            // reorders them.
            Autodesk.AECDM.RevitConversion.Math.Conversion.To(context.Convert(revitExtent.Min), out Point3d minPoint);
            Autodesk.AECDM.RevitConversion.Math.Conversion.To(context.Convert(revitExtent.Max), out Point3d maxPoint);
            extent = new BoundingBox3d(minPoint, maxPoint);
        }

        private static void To(
            this Converting<RevitGeographicalCoordinate> convertingGeographicalCoordinate,
            out GeographicCoordinate geographicCoordinate)
        {
            // Latitude, longitude and ellipsoid height are copied as stored, with no context
            // lookup, so Context is not read in this overload.
            RevitGeographicalCoordinate revitGeographicalPoint = convertingGeographicalCoordinate.From;

            geographicCoordinate = new GeographicCoordinate(
                revitGeographicalPoint.Latitude,
                revitGeographicalPoint.Longitude,
                revitGeographicalPoint.EllipsoidHeight);
        }

        private static void To(
            this Converting<GeolocationBase> convertingGeolocationBase,
            out GeolocationData geolocationData)
        {
            GeolocationBase revitGeolocationBase = convertingGeolocationBase.From;
            AECDMContext context = convertingGeolocationBase.Context;

            // Builds the fields shared by every geolocation variant: the primary CRS set, the
            // extent, the fit points, the name, the description and the linear unit name. Callers
            // always pass a geolocation that came back from the provider, never the raw one from
            // the site location.
            To(context.Convert(revitGeolocationBase.GetPrimaryCrsMap()), out CrsEncodingSet crsEncondingSet);
            To(context.Convert(revitGeolocationBase.GetExtent()), out BoundingBox3d extent);

            // The lambda turns each fit-point XYZ wrapper into a Point3d through the Math
            // conversion, and the results come back as a read-only list.
            Autodesk.AECDM.RevitConversion.Utilities.Conversion.To(
                context.Convert(revitGeolocationBase.GetFitPoints()),
                convertingXYZ =>
                {
                    Autodesk.AECDM.RevitConversion.Math.Conversion.To(convertingXYZ, out Point3d point3d);
                    return point3d;
                },
                out IReadOnlyList<Point3d> fitPoints);

            // Each step of this chain throws ArgumentNullException naming the missing piece. A
            // geolocation without a JSON record, unit or unit TypeId therefore fails the whole
            // conversion. The TypeId text is stored as the unit initially used.
            var jsonRecord = revitGeolocationBase.GetJsonRepresentation() ?? throw new ArgumentNullException("jsonRecord");
            var linearUnit = jsonRecord.GetLinearUnit() ?? throw new ArgumentNullException("linearUnit");
            var linearUnitTypeId = linearUnit.TypeId ?? throw new ArgumentNullException("typeId");
            string linearUnitInitiallyUsed = linearUnitTypeId.ToString();

            geolocationData = new GeolocationData(
                revitGeolocationBase.Name,
                crsEncondingSet,
                linearUnitInitiallyUsed,
                extent,
                new GenericComplexArray<Point3d>(
                    "autodesk.math:point3d-2.0.0",
                    fitPoints),
                revitGeolocationBase.Description);
        }

        public static void To(
            this Converting<SiteLocation> siteLocationConverting,
            out GeolocationInfoComponent geolocationComponent)
        {
            SiteLocation revitSiteLocation = siteLocationConverting.From;

            // The base geolocation is disposed when this block ends, after every branch has
            // finished reading from it and from the provider's result.
            using (GeolocationBase revitGeolocationBase = revitSiteLocation.GetGeolocationBase())
            {
                if (revitGeolocationBase is null)
                {
                    throw new InvalidOperationException("Invalid geolocation data");
                }

                AECDMContext context = siteLocationConverting.Context;

                // The cast to Element reaches the Document. A missing document or application
                // throws ArgumentException, as does a missing GeoTransformsProvider.
                Application? application = ((Autodesk.Revit.DB.Element)revitSiteLocation).Document?.Application;
                if (application is null)
                {
                    throw new ArgumentException("application");
                }

                var provider = application.GetInternalExtendedApiService<GeoTransformsProvider>();
                if (provider is null)
                {
                    throw new ArgumentException("provider");
                }

                // Every branch below reads from ConvertGeolocation's result, not from the original
                // base, so all values come from the geolocation the provider produced for these
                // unit options.
                var aecdmUnits = getAECDMUnits(
                    DisableAECDMConversionToMetric() ? revitGeolocationBase.GetLinearUnit() : null,
                    null);
                GeolocationBase? processedGeolocation =
                    provider?.ConvertGeolocation(revitGeolocationBase, aecdmUnits);

                if ((object?)processedGeolocation == null)
                {
                    throw new InvalidOperationException("Invalid geolocation data");
                }

                // The type tag picks the branch, and each branch also checks the runtime class. A
                // tag that disagrees with the object throws InvalidOperationException instead of
                // casting.
                GeolocationType geolocationType = processedGeolocation.GetGeolocationType();

                switch (geolocationType)
                {
                    case GeolocationType.Basic:

                        if (processedGeolocation is RevitBasicGeolocation revitBasicGeolocation)
                        {
                            To(context.Convert(processedGeolocation), out GeolocationData vaultGeolocationData);
                            To(context.Convert(revitBasicGeolocation.GetGeographicReferencePoint()), out GeographicCoordinate geographicCoordinate);
                            // The reference point's own CRS map uses the same map conversion as
                            // the primary CRS, so it has the same limits on encoding types and
                            // duplicates.
                            To(context.Convert(revitBasicGeolocation.GetGeographicReferencePointCRS()), out CrsEncodingSet geographicCoordinateCrsSet);

                            geolocationComponent =
                                new GeolocationInfoComponent(
                                    new AECDMBasicGeolocation(
                                        vaultGeolocationData,
                                        geographicCoordinate,
                                        geographicCoordinateCrsSet,
                                        revitBasicGeolocation.Rotation));
                        }
                        else
                        {
                            throw new InvalidOperationException("Invalid basic geolocation");
                        }
                        break;

                    case GeolocationType.Advanced:

                        if (processedGeolocation is RevitAdvancedGeolocation revitAdvancedGeolocation)
                        {
                            To(context.Convert(processedGeolocation), out GeolocationData vaultGeolocationData);
                            To(context.Convert(revitAdvancedGeolocation.GetBaseCoordinateReferenceSystem()), out CrsEncodingSet baseCoordingateReferenceSystem);

                            // The vertical CRS is optional. An empty map leaves it null, and a map
                            // with entries is converted like the base CRS.
                            var revitVerticalCrs = revitAdvancedGeolocation.GetBaseVerticalCoordinateReferenceSystem();
                            CrsEncodingSet? baseVerticalCoordingateReferenceSystem = null;
                            if (revitVerticalCrs.Count > 0)
                            {
                                To(context.Convert(revitAdvancedGeolocation.GetBaseVerticalCoordinateReferenceSystem()), out baseVerticalCoordingateReferenceSystem);
                            }

                            // Both reference points go through the Math Point3d conversion with
                            // the context.
                            Autodesk.AECDM.RevitConversion.Math.Conversion.To(context.Convert(revitAdvancedGeolocation.ReferencePoint), out Point3d referencePoint);
                            Autodesk.AECDM.RevitConversion.Math.Conversion.To(context.Convert(revitAdvancedGeolocation.LocalReferencePoint), out Point3d localReferencePoint);

                            // The combined scale factor, rotation and ellipsoid height are passed
                            // through as read. Only the estimation method needs an enum mapping,
                            // and an unknown method throws.
                            To(context.Convert(revitAdvancedGeolocation.ScaleFactorEstimationMethod), out ScaleEstimationMethodEnum scaleEstimationMethod);

                            geolocationComponent =
                                new GeolocationInfoComponent(
                                    new AECDMAdvancedGeolocation(
                                        vaultGeolocationData,
                                        baseCoordingateReferenceSystem,
                                        baseVerticalCoordingateReferenceSystem,
                                        referencePoint,
                                        localReferencePoint,
                                        revitAdvancedGeolocation.CombinedScaleFactor,
                                        scaleEstimationMethod,
                                        revitAdvancedGeolocation.Rotation,
                                        revitAdvancedGeolocation.EllipsoidHeight));
                        }
                        else
                        {
                            throw new InvalidOperationException("Invalid advanced geolocation");
                        }
                        break;

                    case GeolocationType.Engineering:

                        if (processedGeolocation is RevitEngineeringGeolocation engeneeringGeolocation)
                        {
                            // Engineering geolocations add only the UniqueId to the shared data.
                            To(context.Convert(processedGeolocation), out GeolocationData vaultGeolocationData);
                            geolocationComponent =
                                new GeolocationInfoComponent(
                                    new AECDMEngineeringGeolocation(
                                        vaultGeolocationData,
                                        engeneeringGeolocation.UniqueId));
                        }
                        else
                        {
                            throw new InvalidOperationException("Invalid engineering geolocation");
                        }
                        break;

                    default:
                        // Any other geolocation type throws, and the message names the tag.
                        throw new NotSupportedException($"Unsupported geolocation type: {geolocationType}");
                }
            }
        }

        private static Autodesk.Revit.DB.Transform CloneTransform(Autodesk.Revit.DB.Transform trf)
        {
            // Copies the origin and all three basis vectors onto a transform taken from
            // Transform.Identity. The caller can then reassign Origin on the result rather than on
            // the transform it read from the project location.
            if ((object)trf == null)
            {
                throw new ArgumentNullException("trf");
            }

            Autodesk.Revit.DB.Transform result = Autodesk.Revit.DB.Transform.Identity;
            result.Origin = trf.Origin;
            result.BasisX = trf.BasisX;
            result.BasisY = trf.BasisY;
            result.BasisZ = trf.BasisZ;
            return result;
        }

        private static RevitGeolocationBoundingBox CloneGeolocationBBox(RevitGeolocationBoundingBox bbox)
        {
            if ((object)bbox == null)
            {
                throw new ArgumentNullException("bbox");
            }

            // A new box holding the same corners, so the unit conversion in the ProjectLocation
            // path assigns to this box and not to the extent returned by GetExtent.
            return new RevitGeolocationBoundingBox
            {
                Min = bbox.Min,
                Max = bbox.Max
            };
        }

        private static RevitGeolocationBoundingBox TransformBBox(
            RevitGeolocationBoundingBox bbox,
            Autodesk.Revit.DB.Transform trf)
        {
            if ((object)bbox == null)
            {
                throw new ArgumentNullException("bbox");
            }

            if ((object)trf == null)
            {
                throw new ArgumentNullException("trf");
            }

            var min = bbox.Min;
            var max = bbox.Max;

            // Transforms all eight corners and takes the minimum and maximum on each axis, giving
            // the axis-aligned box around the transformed box. With a rotation, corners other than
            // Min and Max can become the extremes, which is why every corner is used. Example: min
            // (0,0,0) and max (2,1,0) turned 90 degrees about Z map (x,y) to (-y,x). The corners
            // land at (0,0), (-1,0), (0,2) and (-1,2), so the result is min (-1,0,0) and max
            // (0,2,0).
            var corners = (new[]
            {
                new Autodesk.Revit.DB.XYZ(min.X, min.Y, min.Z),
                new Autodesk.Revit.DB.XYZ(min.X, min.Y, max.Z),
                new Autodesk.Revit.DB.XYZ(min.X, max.Y, min.Z),
                new Autodesk.Revit.DB.XYZ(min.X, max.Y, max.Z),
                new Autodesk.Revit.DB.XYZ(max.X, min.Y, min.Z),
                new Autodesk.Revit.DB.XYZ(max.X, min.Y, max.Z),
                new Autodesk.Revit.DB.XYZ(max.X, max.Y, min.Z),
                new Autodesk.Revit.DB.XYZ(max.X, max.Y, max.Z)
            }).Select(p => trf.OfPoint(p)).ToList();

            double minX = corners.Min(p => p.X);
            double minY = corners.Min(p => p.Y);
            double minZ = corners.Min(p => p.Z);
            double maxX = corners.Max(p => p.X);
            double maxY = corners.Max(p => p.Y);
            double maxZ = corners.Max(p => p.Z);

            return new RevitGeolocationBoundingBox
            {
                Min = new Autodesk.Revit.DB.XYZ(minX, minY, minZ),
                Max = new Autodesk.Revit.DB.XYZ(maxX, maxY, maxZ)
            };
        }

        public static void To(
            this Converting<ProjectLocation> projectLocationConverting,
            out GeolocationInfoComponent geolocationComponent)
        {
            ProjectLocation revitProjectLocation = projectLocationConverting.From;

            // Each lookup in this chain throws on null. A missing application or provider gives
            // ArgumentException; the rest give InvalidOperationException.
            SiteLocation revitSiteLocation = revitProjectLocation.GetSiteLocation()
                ?? throw new InvalidOperationException("Invalid site location");

            GeolocationBase revitGeolocationBase = revitSiteLocation.GetGeolocationBase()
                ?? throw new InvalidOperationException("Invalid geolocation data");

            Application application = ((Autodesk.Revit.DB.Element)revitSiteLocation).Document?.Application
                ?? throw new ArgumentException("application");

            var provider = application.GetInternalExtendedApiService<GeoTransformsProvider>()
                ?? throw new ArgumentException("provider");

            // Same unit choice as the site path: metres, unless the debug flag keeps the
            // geolocation's own linear unit.
            var aecdmUnits = getAECDMUnits(
                DisableAECDMConversionToMetric() ? revitGeolocationBase.GetLinearUnit() : null,
                null);

            // The total transform places this project location. A missing transform or a missing
            // origin throws InvalidOperationException.
            var projectLocationTransform =
                ((Autodesk.Revit.DB.Instance)revitProjectLocation)?
                    .GetTotalTransform();

            if (projectLocationTransform is null || projectLocationTransform.Origin is null)
            {
                throw new InvalidOperationException("Invalid project location transform");
            }

            // Cloned first because Origin is reassigned below.
            projectLocationTransform =
                CloneTransform(projectLocationTransform);

            Autodesk.Revit.DB.XYZ convertedOrigin =
                projectLocationTransform.Origin;

            // Only the origin is scaled out of Revit internal units (feet); the basis vectors are
            // directions and stay as they are. Example: an internal origin of (10, 0, 0) becomes
            // (3.048, 0, 0) under the metre default.
            convertedOrigin = Autodesk.Revit.DB.UnitUtils.ConvertPointFromInternalUnits(
                projectLocationTransform.Origin,
                aecdmUnits.GetLinearUnit());

            projectLocationTransform.Origin = convertedOrigin;

            RevitGeolocationBoundingBox bbox =
                revitGeolocationBase?.GetExtent()
                ?? throw new InvalidOperationException("Invalid base geolocation extent");

            // Both corners of the extent are required; a box missing either one throws.
            if (bbox.Min is null || bbox.Max is null)
            {
                throw new InvalidOperationException("Invalid base geolocation extent");
            }

            RevitGeolocationBoundingBox convertedBBox =
                CloneGeolocationBBox(bbox);

            // The extent is treated as internal units and moved into the same linear unit as the
            // origin. Box and transform are then in one unit before TransformBBox combines them.
            convertedBBox.Min =
                Autodesk.Revit.DB.UnitUtils.ConvertPointFromInternalUnits(
                    convertedBBox.Min,
                    aecdmUnits.GetLinearUnit());

            convertedBBox.Max =
                Autodesk.Revit.DB.UnitUtils.ConvertPointFromInternalUnits(
                    convertedBBox.Max,
                    aecdmUnits.GetLinearUnit());

            // The transformed, unit-converted box becomes the extent handed to the provider for
            // the derived geolocation.
            RevitGeolocationBoundingBox newBBox =
                TransformBBox(convertedBBox, projectLocationTransform);

            // The provider builds the derived geolocation from the base one. It is named after the
            // project location and uses the unit-converted transform, the unit options and the
            // transformed extent.
            var derivedGeolocation = provider.CreateDerivedGeolocation(
                revitGeolocationBase,
                ((Autodesk.Revit.DB.Element)revitProjectLocation).Name,
                projectLocationTransform,
                aecdmUnits,
                newBBox);

            // The provider's result is cast to GeolocationBase so that the shared GeolocationData
            // overload can read it.
            Converting<GeolocationBase> converting =
                projectLocationConverting.Context.Convert(
                    (GeolocationBase)derivedGeolocation);

            To(
                converting,
                out GeolocationData geolocationData);

            AECDMContext context =
                projectLocationConverting.Context;

            // The same unit-converted transform is stored as a 4x4 matrix, so the matrix's
            // translation part is in the chosen linear unit rather than in internal units.
            Autodesk.AECDM.RevitConversion.Math.Conversion.To(
                context.Convert(projectLocationTransform),
                out Autodesk.AECDM.DataTypes.Math.Matrix44d info);

            // The derived component refers to the site location through the AECDM id that the
            // context gives for the site location's element id.
            geolocationComponent =
                new GeolocationInfoComponent(
                    new AECDMDerivedGeolocation(
                        geolocationData,
                        new Reference(context.GetAECDMId(revitSiteLocation.Id.Value)),
                        new CoordinateOperation_3dLinearTransform(info)));
        }

        public static void To(
            this Converting<Autodesk.Revit.DB.Element> converting,
            out GeolocationInfoComponent result)
        {
            // SiteLocation is tested before ProjectLocation, and any other element throws
            // ArgumentException. The element is wrapped again with its concrete type so that the
            // typed overload is chosen.
            if (converting.From is SiteLocation siteLocation)
            {
                Converting<Autodesk.Revit.DB.SiteLocation> siteLocationConverting =
                    converting.Context.Convert(siteLocation);

                To(siteLocationConverting, out result);
                return;
            }

            if (converting.From is ProjectLocation projectLocation)
            {
                Converting<Autodesk.Revit.DB.ProjectLocation> projectLocationConverting =
                    converting.Context.Convert(projectLocation);

                To(projectLocationConverting, out result);
                return;
            }

            throw new ArgumentException("Invalid element type", nameof(converting));
        }

        public static void To(
            this Converting<BasePoint> surveyPointConverting,
            out ControlPointComponent controlPointComponent)
        {
            BasePoint revitSurveyPoint = surveyPointConverting.From;

            // Only the survey point is accepted. The project base point throws here as well,
            // matching the filter in the converter's CanConvertImpl.
            if (!revitSurveyPoint.IsShared)
            {
                throw new InvalidOperationException("Invalid operation on non-survey point");
            }

            AECDMContext context = surveyPointConverting.Context;

            // The control point refers to the document's SiteLocation. That location's element id
            // becomes the AECDM reference.
            SiteLocation? revitSiteLocation = revitSurveyPoint.Document?.SiteLocation;
            if ((object?)revitSiteLocation == null)
            {
                throw new InvalidOperationException(
                    "Invalid SiteLocation");
            }

            var siteLocationReference = new Reference(
                context.GetAECDMId(revitSiteLocation.Id.Value));

            // The document's active project location supplies the transform. A missing document,
            // active location or transform throws.
            Autodesk.Revit.DB.Transform? trans =
                revitSurveyPoint
                    .Document?
                    .ActiveProjectLocation?
                    .GetTotalTransform();

            if ((object?)trans == null)
            {
                throw new InvalidOperationException(
                    "Invalid project location transform.");
            }

            Autodesk.Revit.DB.XYZ surveyPointPosition =
                revitSurveyPoint.Position
                    ?? throw new ArgumentException("surveyPointPosition");

            // The survey point's position goes through the active location transform, and the
            // result is then turned into a Point3d through the context.
            Autodesk.Revit.DB.XYZ modelCoordinates =
                trans.OfPoint(surveyPointPosition);

            Autodesk.AECDM.RevitConversion.Math.Conversion.To(
                context.Convert(modelCoordinates),
                out Point3d pointLocation);

            // Every control point produced here carries the fixed name "Survey Point".
            controlPointComponent =
                new ControlPointComponent(
                    "Survey Point",
                    pointLocation,
                    siteLocationReference);
        }

        public static void To(
            this Converting<Autodesk.Revit.DB.Element> converting,
            out ControlPointComponent result)
        {
            // Elements that are not base points throw ArgumentException. Base points are wrapped
            // again so the BasePoint overload runs, and that overload rejects non-shared ones.
            if (converting.From is not BasePoint basePoint)
            {
                throw new ArgumentException("Invalid element type", nameof(converting));
            }

            Converting<BasePoint> surveyPointConverting =
                converting.Context.Convert(basePoint);

            To(surveyPointConverting, out result);
        }
    }
}
