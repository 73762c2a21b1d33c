using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaAnalysis;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.InterfaceProviders
{
    /// <summary>
    /// The active document's geometry of one representation type as one binary glTF, from what the
    /// analysis collector holds for it; null without an active document.
    /// </summary>
    internal class RevitRepresentationGLBProvider : IRevitRepresentationGLBProvider
    {
        public async Task<byte[]> GetGLBRepresentationAsync(RepresentationType representationType)
        {
            Document document = Application.UIApp?.ActiveUIDocument?.Document;
            var collector = document?.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
            if (collector == null)
                return null;
            Dictionary<string, byte[]> glbs = await collector.GetGLBs(document, representationType);
            return glbs.Count == 0 ? null : glbs.Values.First();
        }
    }
}
