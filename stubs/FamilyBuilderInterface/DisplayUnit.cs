// Stand-in for the family builder's interface library: DisplayUnit, the unit system the templates are chosen for.
public enum DisplayUnit
{
    Metric,
    ImperialFractionalInches,
    ImperialDecimalFeet
}
