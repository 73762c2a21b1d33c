/*
 * Returns a structural floor's location as a Dynamo surface. The surface lies on a plane through
 * the middle of the floor's first top face and excludes openings. Failures either return null or
 * throw, and error records why. Every outer surface of the result must pass the analytical-panel
 * check before the surface is returned.
 */
using System;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using Revit.GeometryConversion;
using Element = Autodesk.Revit.DB.Element;
using Face = Autodesk.Revit.DB.Face;
using UV = Autodesk.Revit.DB.UV;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    internal sealed class FloorActualLocationHelper :
        PlanarElementLocationHelper<Floor>
    {
        public FloorActualLocationHelper(Revit.Elements.Element element) : base(element)
        {
        }

        public override Geometry GetActualLocation(out LocationError error, out string exceptionMessage)
        {
            exceptionMessage = "";

            if (RVTElement == null)
            {
                error = LocationError.FloorGeometryNotSupported;
                throw new ArgumentNullException("RVTElement");
            }

            // A floor counts as structural only when the parameter exists and equals 1. Otherwise
            // the method throws, with error set to FloorNotStructural.
            if (RVTElement.get_Parameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL) == null ||
                RVTElement.get_Parameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).AsInteger() != 1)
            {
                error = LocationError.FloorNotStructural;
                throw new NotSupportedException("Element not supported.");
            }

            var references = HostObjectUtils.GetTopFaces(RVTElement);

            // When no top face is found, or the reference does not resolve to a face, the method
            // returns null rather than throwing.
            if (references.Count == 0)
            {
                error = LocationError.FloorGeometryNotSupported;
                return null;
            }

            var face = RVTElement.GetGeometryObjectFromReference(references.FirstOrDefault()) as Face;

            if (face == null)
            {
                error = LocationError.FloorGeometryNotSupported;
                return null;
            }

            BoundingBoxUV faceBbox = face.GetBoundingBox();

            // The midpoint of the face's UV box is used. For example, Min (0,0) and Max (4,2) give
            // (2,1), where the normal and the plane origin are evaluated.
            UV faceParamCenter = faceBbox.Min + 0.5 * (faceBbox.Max - faceBbox.Min);

            XYZ faceNormal = face.ComputeNormal(faceParamCenter);

            Plane refPlane = Plane.ByOriginNormal(GeometryPrimitiveConverter.ToPoint(face.Evaluate(faceParamCenter)),
                GeometryPrimitiveConverter.ToVector(faceNormal));

            if (refPlane == null)
            {
                error = LocationError.FloorGeometryNotSupported;
                return null;
            }

            Surface faceSurface = RVTElement.GetSurfaceWithoutCutOuts(refPlane);

            if (faceSurface == null)
            {
                error = LocationError.FloorGeometryNotSupported;
                throw new NotSupportedException("Element not supported.");
            }

            // The surface is split into its outer surfaces. An empty result throws.
            var outSurfaces = faceSurface.SuppsDynCore(true).GetOuterSurfaces();

            if (outSurfaces.Count == 0)
            {
                error = LocationError.FloorGeometryNotSupported;
                throw new NotSupportedException("Element not supported.");
            }

            // Every outer surface must be valid for an analytical panel; the first invalid one
            // throws.
            for (var i = 0; i < outSurfaces.Count; i++)
            {
                Extensions.SurfaceValidForAnalyticalPanelStatusEnum status = Extensions.SurfaceValidForAnalyticalPanelStatusEnum.NotValidForRevit;

                if (!outSurfaces[i].IsValidForAnalyticalPanel(out status))
                {
                    error = LocationError.FloorGeometryNotSupported;
                    throw new NotSupportedException("Element not supported.");
                }
            }

            error = LocationError.NoError;
            return faceSurface;
        }

        /// <summary>
        /// This always returns true, so unsupported floors show up only through GetActualLocation's
        /// null result or exception.
        /// </summary>
        public override bool HasActualLocation()
        {
            return true;
        }
    }
}
