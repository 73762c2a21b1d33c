// Stand-in for the family builder's interface library: Parameter, a parameter of a part description: its units, value or formula.
public class Parameter
{
    public enum UnitsType
    {
        Unitless, Text, Boolean, Length, Angle, Area, Volume, Density, Mass, Time, Temperature, Velocity, Force, Pressure, Power, Work,
        Current, ElectricalPotential, Frequency
    }

    public uint Id { get; set; }
    public string Name { get; set; }
    public UnitsType Units { get; set; }
    public string TextValue { get; set; }
    public bool BooleanValue { get; set; }
    /// <summary>The value in the host's standard units (feet, radians ...).</summary>
    public double NumericalValue { get; set; }
    public bool IsFormulaExpression { get; set; }
    public string Expression { get; set; }
    public bool NeedExportToRevit { get; set; } = true;
}
