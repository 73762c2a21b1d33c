namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Result types of nodes: each a vector of three components.
    /// </summary>
    public enum NodeResultType
    {
        Unknown,
        Force,
        Moment,
        Displacement,
        Rotation,
        DISPLACEMENTS,
        MOMENTS,
        MX,
        NaN,
        REACTIONS,
        ROTATIONS,
        Reaction,
    }
}
