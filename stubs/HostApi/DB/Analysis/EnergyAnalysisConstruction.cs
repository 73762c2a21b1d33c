// Stand-in for the CAD host's data-model API: EnergyAnalysisConstruction, a construction of the energy model.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisConstruction : Element
    {
        public string ConstructionName { get; set; }

        public bool IsSchematic { get; set; }

        public double ThermalTransmittance { get; set; } = double.NaN;

        public double Absorptance { get; set; } = double.NaN;

        /// <summary>The construction's material layers, outside first.</summary>
        public List<ElementId> MaterialIds { get; set; } = new List<ElementId>();

        public IList<ElementId> GetMaterialIds() => new List<ElementId>(MaterialIds);
    }
}
