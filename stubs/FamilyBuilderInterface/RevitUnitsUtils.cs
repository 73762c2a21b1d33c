// Stand-in for the family builder's interface library: RevitUnitsUtils, the unit symbols of the host's standard units.
public static class RevitUnitsUtils
{
    /// <summary>The symbol a value in standard units is written with; empty where the number stands alone.</summary>
    public static string RevitSymbolForRevitStandardUnits(Parameter.UnitsType units) => units == Parameter.UnitsType.Length ? "ft" : "";
}
