using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// A curve where two faces meet, in world coordinates, with the two faces it lies on.
    /// </summary>
    public class IntersectionInfo
    {
        public IntersectionInfo(FreeFormFace firstFace, FreeFormFace secondFace, Curve curveTrf)
        {
            FirstFace = firstFace;
            SecondFace = secondFace;
            CurveTrf = curveTrf;
            OriginalIntersectionTrf = curveTrf;
        }

        /// <summary>A copy with the same faces and curves.</summary>
        public IntersectionInfo(IntersectionInfo other)
            : this(other.FirstFace, other.SecondFace, other.CurveTrf)
        {
            OriginalIntersectionTrf = other.OriginalIntersectionTrf;
            AlternateFace = other.AlternateFace;
        }

        public FreeFormFace FirstFace { get; set; }

        public FreeFormFace SecondFace { get; set; }

        /// <summary>A face to take the surface normal from when the first face gives none.</summary>
        public FreeFormFace AlternateFace { get; set; }

        /// <summary>The curve as it is now (offset, trimmed or extended).</summary>
        public Curve CurveTrf { get; set; }

        /// <summary>The curve as the faces' intersection gave it.</summary>
        public Curve OriginalIntersectionTrf { get; set; }
    }
}
