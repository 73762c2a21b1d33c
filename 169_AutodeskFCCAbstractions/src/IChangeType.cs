namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of a kind of element change an updater trigger reacts to; only the host adapters know what it holds.
    /// </summary>
    public interface IChangeType
    {
    }
}
