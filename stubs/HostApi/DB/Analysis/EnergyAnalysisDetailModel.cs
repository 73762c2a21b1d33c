// Stand-in for the CAD host's data-model API: EnergyAnalysisDetailModel, the energy analytical model of a document.
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisDetailModel : Element
    {
        /// <summary>The document's main energy model, or null when it has none.</summary>
        public static EnergyAnalysisDetailModel GetMainEnergyAnalysisDetailModel(Document document) =>
            document.Elements.OfType<EnergyAnalysisDetailModel>().FirstOrDefault();

        /// <summary>Creates the document's energy model, replacing the one it had.</summary>
        public static EnergyAnalysisDetailModel Create(Document document)
        {
            document.RequireTransaction();
            if (GetMainEnergyAnalysisDetailModel(document) is EnergyAnalysisDetailModel old)
            {
                document.Delete(old.Id);
            }

            return document.CreateElement(new EnergyAnalysisDetailModel { Name = "Energy Analysis Model" });
        }
    }
}
