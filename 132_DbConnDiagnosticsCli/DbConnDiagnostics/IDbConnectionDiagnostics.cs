namespace DbConnDiagnostics
{
    /// <summary>
    /// Checks one database connection.
    /// </summary>
    public interface IDbConnectionDiagnostics
    {
        /// <summary>
        /// Returns true when a problem was found; DiagnosticMessage then says what it is.
        /// </summary>
        bool Diagnose();

        string DiagnosticMessage { get; }
    }
}
