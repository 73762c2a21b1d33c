// Stand-in for the CAD host's data-model API: SizingOptions, the inputs and result of the duct and pipe sizing calculator.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class SizingOptions
    {
        public ConnectorProfileType ProfileType { get; set; } = ConnectorProfileType.Round;
        public ConnectorDomainType DomainType { get; set; } = ConnectorDomainType.HvacDuct;
        public double WidthOrDiameter { get; set; }
        public double Height { get; set; }
        /// <summary>Standard air in internal units (kg/ft³, kg/(ft·s)) and galvanised-steel roughness (ft).</summary>
        public double Density { get; set; } = 0.0342;
        public double Viscosity { get; set; } = 5.58e-6;
        public double Roughness { get; set; } = 0.0003;

        /// <summary>The duct sizes of the document's duct size settings for the shape (elements of class MEPSize in the model with that shape).</summary>
        public static IList<MEPSize> GetDuctSizes(Document document, ConnectorProfileType profileType) =>
            new FilteredElementCollector(document).OfClass(typeof(MEPSize)).Cast<MEPSize>()
                .Where(s => s.Shape == profileType && s.SegmentId == null).OrderBy(s => s.NominalDiameter).ToList();
    }
}
