namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of FaceBasedPlacementType.</summary>
    public enum FaceBasedPlacementTypeProxy
    {
        Default,
        PlaceOnVerticalFace,
        PlaceOnFace,
        PlaceOnWorkPlane,
    }
}
