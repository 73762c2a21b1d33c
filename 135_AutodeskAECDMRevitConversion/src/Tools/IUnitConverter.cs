namespace Autodesk.AECDM.RevitConversion.Math
{
    /// <summary>
    /// Converts lengths from the host's internal unit into one length unit.
    /// </summary>
    public interface IUnitConverter
    {
        Autodesk.AECDM.DataTypes.Unit.Length.Unit LengthUnit { get; }

        double Convert(double value);
    }
}
