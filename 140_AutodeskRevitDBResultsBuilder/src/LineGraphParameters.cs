namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// How line graphs are read: the units system of their values.
    /// </summary>
    public class LineGraphParameters
    {
        public LineGraphParameters() : this(UnitsSystem.Unknown)
        {
        }

        public LineGraphParameters(UnitsSystem unitsSystem)
        {
            UnitsSystem = unitsSystem;
        }

        public UnitsSystem UnitsSystem { get; set; }
    }
}
