// Stand-in for the CAD host's data-model API: AnalysisResultSchema, a named result registered with a spatial field manager.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisResultSchema
    {
        public AnalysisResultSchema(string name, string description) { Name = name; Description = description; }

        public string Name { get; set; }

        public string Description { get; set; }

        public double Scale { get; set; } = 1.0;

        public bool IsVisible { get; set; } = true;

        public ElementId AnalysisDisplayStyleId { get; set; } = ElementId.InvalidElementId;

        public int CurrentUnits { get; set; }

        public IList<string> UnitNames { get; private set; } = new List<string>();

        public IList<double> UnitMultipliers { get; private set; } = new List<double>();

        public void SetUnits(IList<string> names, IList<double> multipliers)
        {
            if (names.Count != multipliers.Count)
                throw new Autodesk.Revit.Exceptions.ArgumentException("Unit names and multipliers differ in number.", "names");
            UnitNames = new List<string>(names);
            UnitMultipliers = new List<double>(multipliers);
        }
    }
}
