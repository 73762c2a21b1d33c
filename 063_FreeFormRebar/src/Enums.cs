namespace FreeFormRebar
{
    /// <summary>
    /// The values matter: Intersect2Planes uses 1, 2 and 3 for the dominant X, Y and Z component.
    /// </summary>
    public enum Axis
    {
        X = 1,
        Y = 2,
        Z = 3
    }
    public enum CurveUnionType
    {
        LineLine,
        LineArc,
        ArcLine,
        ArcArc,
        Else
    }
    public enum ShortestDistance
    {
        FirstFirst, // Start to Start
        FirstLast, // Start to End
        LastFirst, // End to Start
        LastLast, // End to End,
        FailedToCalculate
    }
    public enum CurveType
    {
        Line,
        Arc,
        Else
    }
   

    public enum IntersectionResult3D
    {
        Disjoint, // The two planes are disjoint and will never intersect
        /// <summary>
        /// Used for planes that are parallel and also pass the exact coplanar test.
        /// </summary>
        Coincide, // The two planes are coincident and will never intersect
        Intersect  // The two planes intersect
    }
    public enum FreeFormFaceProjectionStatus
    {
        OnFace, // Projected point on the face
        OnSurface, // Projedcted point on the surface, bot not within the edge boundary
        OnEdgeExtent, // Projected point on the linear extent of the edge of the face
        Failed
    }

}
