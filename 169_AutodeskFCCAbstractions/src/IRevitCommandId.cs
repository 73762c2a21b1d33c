namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of the id of a host command; only the host adapters know what it holds.
    /// </summary>
    public interface IRevitCommandId
    {
    }
}
