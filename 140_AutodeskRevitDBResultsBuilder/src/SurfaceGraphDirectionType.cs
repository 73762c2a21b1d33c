namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Local plane of surface graphs: the element's own or one the caller gives.
    /// </summary>
    public enum SurfaceGraphDirectionType
    {
        Default,
        CustomLocalPlane
    }
}
