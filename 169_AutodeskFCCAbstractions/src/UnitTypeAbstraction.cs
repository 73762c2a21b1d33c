namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// The unit type of the parameter. Only relevant if the parameter is a double.
    /// </summary>
    public enum UnitTypeAbstraction
    {
        /// <summary>
        /// Both length and angle units; ToInternal and FromInternal take one of them.
        /// </summary>
        Meters,
        Feet,
        Degrees,
        Radians
    }
}
