/*
 * Decides whether a design-script surface can become an analytical panel and returns a status
 * holding the message to show when it cannot. The loops' edges are checked before flatness, so a
 * surface that fails both reports the elliptical-arc message.
 */
using System;
using System.Linq;
using AnalyticalAutomation.Properties;
using DSSurface = Autodesk.DesignScript.Geometry.Surface;
using EllipseArc = Autodesk.DesignScript.Geometry.EllipseArc;

namespace AnalyticalAutomation.Geometry
{
    /// <summary>
    /// Checks of a surface that an analytical panel is to follow.
    /// </summary>
    internal static class Surface
    {
        internal class SurfaceValidForAnalyticalPanelStatus
        {
            /// <summary>
            /// An empty message marks the success status.
            /// </summary>
            internal SurfaceValidForAnalyticalPanelStatus(string message = "")
            {
                Message = message;
            }

            public string Message { get; }
        }

        /// <summary>
        /// A surface is valid for a panel when it is flat and no boundary (nor, when asked, any
        /// opening) holds an elliptical arc.
        /// </summary>
        internal static bool IsValidForAnalyticalPanelWithStatus(DSSurface surface, bool checkOpeningsValidity,
                                                                 out SurfaceValidForAnalyticalPanelStatus status)
        {
            if (surface == null)
                throw new ArgumentNullException(nameof(surface));

            foreach (var loop in surface.Faces.SelectMany(f => f.Loops))
            {
                // Inner loops are skipped unless openings are to be checked; outer loops are
                // always checked.
                if (!loop.IsExternal && !checkOpeningsValidity)
                    continue;
                if (loop.CoEdges.Any(c => c.Edge.CurveGeometry is EllipseArc))
                {
                    // The message names either the boundary or the openings, depending on which
                    // loop held the arc.
                    status = new SurfaceValidForAnalyticalPanelStatus(loop.IsExternal
                        ? Resources.SurfacesContainingEllipseArcsNotSupported
                        : Resources.AnalyticalPanelOpeningsGeometryNotSupported_EllipseArcsNotSupported);
                    return false;
                }
            }

            var normal = surface.NormalAtParameter(0.5, 0.5);
            var origin = surface.PointAtParameter(0.5, 0.5);
            // Each perimeter curve's start point is measured against the plane through the
            // mid-parameter point by the dot product of its offset with the normal. For example,
            // with normal (0,0,1) and origin at z=3, a start at z=3.5 gives 0.5, past a small
            // tolerance, so the surface is rejected.
            if (surface.PerimeterCurves().Any(c => Math.Abs(c.StartPoint.AsVector().Subtract(origin.AsVector()).Dot(normal)) > RevitShared.Tolerance))
            {
                status = new SurfaceValidForAnalyticalPanelStatus("The surface is not planar.");
                return false;
            }

            status = new SurfaceValidForAnalyticalPanelStatus();
            return true;
        }
    }
}
