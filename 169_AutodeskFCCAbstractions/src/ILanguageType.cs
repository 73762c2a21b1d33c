namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Abstraction of the host's user-interface language; only the host adapters know what it holds.
    /// </summary>
    public interface ILanguageType
    {
    }
}
