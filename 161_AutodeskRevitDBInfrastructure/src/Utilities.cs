/*
 * Provides shared helpers for alignment elements: reading the stationing unit, converting
 * coordinates through the active project location, and turning an element's stored alignment JSON
 * into an Alignment3d to query stations, distances, length and start point. Each query rebuilds
 * and disposes its own Alignment3d from the JSON, so no parsed state is kept between calls. Status
 * codes from the alignment library go through Succeeded, which journals both errors and warnings.
 * Unpinner temporarily unpins an element for the length of a using block.
 */
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using Aec.AlignmentCLR;

namespace Autodesk.Revit.DB.Infrastructure
{
    internal class Utilities
    {
        private const long AlignmentCategoryId = -2001012L;

        internal static ForgeTypeId GetStationingUnitsType(Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            Units u = document.GetUnits();
            // Any null along the chain (no units, no stationing format options) ends as null and
            // is turned into an exception below, so callers never receive a null unit id.
            ForgeTypeId type = u?.GetFormatOptions(SpecTypeId.Stationing)?.GetUnitTypeId();
            if (type == null)
                throw new InvalidOperationException("Can't get unit type");
            return type;
        }

        internal static XYZ PointTransformedIntoRevitCoordinates(Document doc, Vec3d point)
        {
            // The active project location's total transform maps alignment coordinates into Revit
            // model coordinates; the inverse is used for the opposite direction.
            Transform transformI2W = doc.ActiveProjectLocation.GetTotalTransform();

            return transformI2W.OfPoint(new XYZ(point.X, point.Y, point.Z));
        }

        internal static XYZ VecTransformedIntoRevitCoordinates(Document doc, Vec3d vec)
        {
            Transform transformI2W = doc.ActiveProjectLocation.GetTotalTransform();

            // OfVector applies only the rotation part of the transform, so directions are not
            // shifted by the location's translation the way points are.
            return transformI2W.OfVector(new XYZ(vec.X, vec.Y, vec.Z));
        }

        internal static XYZ PointTransformedIntoIWXCoordinates(Document doc, XYZ point)
        {
            Transform transformI2W = doc.ActiveProjectLocation.GetTotalTransform();
            Transform transformW2I = transformI2W.Inverse;

            return transformW2I.OfPoint(point);
        }

        internal static double GetDistanceAtStation(Element alignment, double station)
        {
            // The JSON is parsed again on every call, so repeated station queries each pay for
            // rebuilding the alignment.
            string json = AlignmentSchema.GetJSON(alignment);

            using (Alignment3d localAlignment = RevitAlignmentData.GetScaledAlignment(json))
            {
                if (alignment == null)
                    throw new InvalidOperationException("Internal error getting alignment.");

                return localAlignment.GetDistanceAtStation(station);
            }
        }

        internal static double GetStationAtDistance(Element alignment, double distance)
        {
            string json = AlignmentSchema.GetJSON(alignment);

            using (Alignment3d localAlignment = RevitAlignmentData.GetScaledAlignment(json))
            {
                if (alignment == null)
                    throw new InvalidOperationException("Internal error getting alignment.");

                return localAlignment.GetStationAtDistance(distance);
            }
        }

        /// <summary>
        /// The start station is simply the station found at distance 0 along the alignment.
        /// </summary>
        internal static double GetAlignmentStartStation(Element alignmentElement)
        {
            return GetStationAtDistance(alignmentElement, 0.0);
        }

        internal static double GetAlignmentEndStation(Element alignmentElement)
        {
            using (Alignment3d localAlignment = RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(alignmentElement)))
            {
                if (localAlignment == null)
                    throw new InvalidOperationException("Internal error getting alignment.");

                // The end station is the station at a distance equal to the full alignment length.
                return localAlignment.GetStationAtDistance(localAlignment.Length);
            }
        }

        internal static double GetAlignmentLength(string json)
        {
            using (Alignment3d localAlignment = RevitAlignmentData.GetScaledAlignment(json))
            {
                if (localAlignment == null)
                    throw new InvalidOperationException("Internal error getting alignment.");

                return localAlignment.Length;
            }
        }

        internal static XYZ GetAlignmentStart(string json)
        {
            using (Alignment3d localAlignment = RevitAlignmentData.GetScaledAlignment(json))
            {
                if (localAlignment == null)
                    throw new InvalidOperationException("Internal error getting alignment.");

                Vec3d ptVec = new Vec3d();
                // Passing distance 0.0 asks for the point at the very start of the alignment; the
                // result is written into ptVec, and no tangent output is requested.
                StatusCode sc = localAlignment.GetPointAtDistance(0.0, ptVec, null);
                if (!Succeeded(sc, "GetAlignmentStart"))
                    throw new InvalidOperationException("Internal error getting alignment data.");
                return new XYZ(ptVec.X, ptVec.Y, ptVec.Z);
            }
        }

        /// <summary>
        /// Only acts when the active location still has an identity transform, that is, no project
        /// position has been set yet; otherwise the call does nothing.
        /// </summary>
        internal static void SetProjectPositionAndSurveyPoint(Document document, XYZ position)
        {
            XYZ ptn = new XYZ(position.X, position.Y, position.Z);
            Transform trans = document.ActiveProjectLocation.GetTotalTransform();
            if (trans.IsIdentity)
            {
                // The position's X, Y and Z become the east-west, north-south and elevation
                // offsets, with a rotation angle of 0.
                ProjectPosition pp = document.Application.Create.NewProjectPosition(ptn.X, ptn.Y, ptn.Z, 0.0);
                if (pp != null)
                {
                    BasePoint noneBasePoint = BasePoint.GetSurveyPoint(document);
                    // The survey point is unclipped before the position is applied, so it moves
                    // along with the new project position.
                    noneBasePoint.Clipped = false;

                    document.ActiveProjectLocation.SetProjectPosition(XYZ.Zero, pp);
                }
            }
        }

        internal static bool IsSupportedDocument(Document document)
        {
            // A null document gives null, which does not equal false, so both null and family
            // documents return false and only project documents return true.
            return document?.IsFamilyDocument == false;
        }

        internal static ElementId GetAlignmentStationLabelHostId(SpotDimension label)
        {
            if (label is null)
                return ElementId.InvalidElementId;

            ReferenceArray refers = label.References;
            // Only labels with exactly one reference have a host; for example, a label with two
            // references returns InvalidElementId.
            if (refers.Size != 1)
                return ElementId.InvalidElementId;

            return refers[0].ElementId;
        }

        /// <summary>
        /// Create a filter based on alignment category.
        /// </summary>
        /// <param name="document">The document to query.</param>
        /// <param name="viewId">The owner view if not null.</param>
        /// <returns>The filtered collector.</returns>
        internal static FilteredElementCollector AlignmentFilter(Document document, ElementId viewId = null)
        {
            // Without a view the whole document is searched; with a view id, the collector is
            // limited to elements visible in that view.
            FilteredElementCollector collector = viewId == null
                ? new FilteredElementCollector(document)
                : new FilteredElementCollector(document, viewId);

            // Alignments are stored as DirectShape elements, so both the class and the category
            // must match.
            return collector.OfClass(typeof(DirectShape)).WherePasses(
                new ElementCategoryFilter((BuiltInCategory)AlignmentCategoryId));
        }

        internal static bool Succeeded(StatusCode sc, string tag)
        {
            bool returnValue = Alignment3d.succeeded(sc);

            // Warnings still count as success and are returned as true, but they are journaled
            // just like errors.
            if (!returnValue || Alignment3d.warning(sc))
            {
                AlignmentsDBApplication.JournalComment($"CivilAlignments plugin: {(returnValue ? "warning" : "error")} in {tag}, status code {sc}");
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Used in a using block: the constructor saves and clears the Pinned flag, and Dispose
    /// restores the saved value, so an element that was unpinned stays unpinned afterwards.
    /// </summary>
    internal class Unpinner : System.IDisposable
    {
        private readonly bool m_oldValue;
        private readonly Element m_element;

        public Unpinner(Element element)
        {
            m_oldValue = element.Pinned;
            m_element = element;

            m_element.Pinned = false;
        }

        public void Dispose()
        {
            m_element.Pinned = m_oldValue;
        }
    }
}
