namespace Autodesk.Revit.DB.Infrastructure.Properties
{
    /// <summary>
    /// Fixed texts of the alignment elements.
    /// </summary>
    internal static class Resources
    {
        internal static string AlignmentTypeName => "Alignment";
        internal static string DefaultAlignmentApplicationId => "Autodesk.Revit.DB.Infrastructure";
        internal static string DefaultAlignmentApplicationDataId => "Alignment";
    }
}
