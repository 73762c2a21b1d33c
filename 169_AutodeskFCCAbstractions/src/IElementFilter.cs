namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of an element filter, for collectors and updater triggers; only the host adapters know what it holds.
    /// </summary>
    public interface IElementFilter
    {
    }
}
