namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of the data an updater is run with; only the host adapters know what it holds.
    /// </summary>
    public interface IUpdaterData
    {
    }
}
