namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    /// <summary>The analytical location of a planar host element (floor, wall): a surface.</summary>
    internal abstract class PlanarElementLocationHelper<T> : ActualLocationHelper<T> where T : Autodesk.Revit.DB.HostObject
    {
        protected PlanarElementLocationHelper(Revit.Elements.Element element) : base(element)
        {
        }
    }
}
