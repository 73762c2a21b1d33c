namespace ParametersServiceDB.Parameters.Entities
{
    /// <summary>
    /// The symbols of the requested units.
    /// </summary>
    public class SymbolIdsPage
    {
        public List<SymbolIdsResult>? Results { get; set; }
    }
}
