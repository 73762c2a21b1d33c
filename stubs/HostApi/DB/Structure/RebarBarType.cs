// Stand-in for the CAD host's data-model API: RebarBarType, the diameters of a kind of bar.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarBarType : ElementType
    {
        public double BarModelDiameter { get; set; }

        public double StandardBendDiameter { get; set; }

        public double StirrupTieBendDiameter { get; set; }

        private readonly System.Collections.Generic.Dictionary<ElementId, double> m_lapLengths = new System.Collections.Generic.Dictionary<ElementId, double>();

        /// <summary>The lap length set for the splice type; 0 when none is set.</summary>
        public double GetLapLength(ElementId spliceTypeId) => m_lapLengths.TryGetValue(spliceTypeId, out double length) ? length : 0;

        public void SetLapLength(ElementId spliceTypeId, double lapLength) => m_lapLengths[spliceTypeId] = lapLength;
    }
}
