/*
 * Answers two alignment queries for a document: from a point to the nearest distance along, point
 * on the alignment and station, or from a station to its point and distance along. Points are
 * moved into the engine's coordinates before a query and back into the document's coordinates
 * after it, both through Utilities. Results come back in out parameters, and the returned status
 * tells whether they were filled.
 */
using Aec.AlignmentCLR;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// Answers where a station or a point lies on an alignment, in the document's coordinates.
    /// </summary>
    internal static class AlignmentServer
    {
        /// <summary>The alignment point nearest to the point, its distance along (param) and station.</summary>
        internal static AlignmentServiceStatus ValuesByPoint(Alignment3d alignment, Document document, XYZ point,
            out double param, out XYZ pointOnAlignment, out double station)
        {
            // The outs are reset first, so a Failed return always leaves them at 0 and null.
            param = 0;
            pointOnAlignment = null;
            station = 0;
            if (alignment == null || point == null)
                return AlignmentServiceStatus.Failed;

            // Only X and Y go to GetDistanceAtPoint, so the nearest point is found in plan and the
            // elevation of the input point plays no part.
            XYZ local = Utilities.PointTransformedIntoIWXCoordinates(document, point);
            param = alignment.GetDistanceAtPoint(local.X, local.Y);
            var onAlignment = new Vec3d();
            if (!Utilities.Succeeded(alignment.GetPointAtDistance(param, onAlignment, null), nameof(ValuesByPoint)))
                return AlignmentServiceStatus.Failed;
            pointOnAlignment = Utilities.PointTransformedIntoRevitCoordinates(document, onAlignment);
            station = alignment.GetStationAtDistance(param);
            return AlignmentServiceStatus.OK;
        }

        /// <summary>The alignment point at the station and its distance along.</summary>
        internal static AlignmentServiceStatus ValuesByStation(Alignment3d alignment, Document document, double station,
            out XYZ pointOnAlignment, out double distanceAlong)
        {
            pointOnAlignment = null;
            distanceAlong = 0;
            if (alignment == null)
                return AlignmentServiceStatus.Failed;

            distanceAlong = alignment.GetDistanceAtStation(station);
            var onAlignment = new Vec3d();
            StatusCode sc = alignment.GetPointAtDistance(distanceAlong, onAlignment, null);
            // A station beyond the alignment's ends is reported as OutOfRange, separately from
            // other failures. In that case pointOnAlignment stays null, while distanceAlong keeps
            // the value computed from the station.
            if (sc == StatusCode.Error_OutOfRange)
                return AlignmentServiceStatus.OutOfRange;
            if (!Utilities.Succeeded(sc, nameof(ValuesByStation)))
                return AlignmentServiceStatus.Failed;
            pointOnAlignment = Utilities.PointTransformedIntoRevitCoordinates(document, onAlignment);
            return AlignmentServiceStatus.OK;
        }
    }
}
