namespace AddInLoader.Interfaces
{
    /// <summary>
    /// Where the loader reports what goes wrong while it maps and loads assemblies.
    /// </summary>
    public interface IAddInLoaderLogger
    {
        void ReportError(string message);
    }
}
