namespace ReinforcementUtilities
{
    /// <summary>
    /// Tags of the custom handles of a morphed rebar set, as its server defines them.
    /// </summary>
    internal enum CustomRebarConstraintTag
    {
        kTargetHandle = 1,
        kStartOfSetHandle = 2,
        kEndOfSetHandle = 3,
    }
}
