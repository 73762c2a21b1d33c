namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of the id of an updater; only the host adapters know what it holds.
    /// </summary>
    public interface IUpdaterId
    {
    }
}
