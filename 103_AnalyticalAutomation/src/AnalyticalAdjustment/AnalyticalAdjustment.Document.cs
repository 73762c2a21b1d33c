namespace AnalyticalAutomation.AnalyticalAdjustment
{
    public static partial class AnalyticalAdjustment
    {
        /// <summary>The document the graph runs on.</summary>
        private static Autodesk.Revit.DB.Document Document => RevitShared.Document;
    }
}
