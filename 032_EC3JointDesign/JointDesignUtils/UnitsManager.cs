namespace JointDesignUtils
{
    /// <summary>Holds the joint's units of measure (the host's units manager) for formatting values.</summary>
    public class UnitsManager
    {
        public UnitsManager(AstSTEELAUTOMATIONLib.IUnitsManager units)
        {
            ASUnitsManager = units;
        }

        public AstSTEELAUTOMATIONLib.IUnitsManager ASUnitsManager { get; }
    }
}
