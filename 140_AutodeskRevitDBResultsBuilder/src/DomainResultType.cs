namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Domain measurements: point coordinates of the results, of nodes (N), of load lines (L) and of reaction lines (R).
    /// </summary>
    public enum DomainResultType
    {
        X,
        Y,
        Z,
        XN,
        YN,
        ZN,
        XL,
        YL,
        ZL,
        XR,
        YR,
        ZR,
        LoadsLineX,
        LoadsLineY,
        LoadsLineZ,
        ReactionLineX,
        ReactionLineY,
        ReactionLineZ
    }
}
