namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Converts values between internal units and the given unit type.
    /// </summary>
    public interface IUnitConverter
    {
        /// <summary>
        /// Converts between internal units and the given unit; ToInternal and FromInternal are
        /// meant to be inverses.
        /// </summary>
        double ToInternal(double value, UnitTypeAbstraction unitType);

        double FromInternal(double value, UnitTypeAbstraction unitType);
    }
}
