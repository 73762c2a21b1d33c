namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>How a work plane follows its level: along the world Z axis or in the world XOY plane.</summary>
    public enum LinkMethod
    {
        kByWcsZAxis,
        kByWcsXOYPlane
    }
}
