namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Defines the priority of changes for updaters.
    /// </summary>
    public enum ChangePriorityAbstraction
    {
        /// <summary>
        /// Implicit values follow declaration order; reordering changes any stored numbers.
        /// </summary>
        Annotations,
        Connections,
        DetailComponents,
        FreeStandingComponents,
        MEPFixtures,
        Structure,
        Views
    }
}
