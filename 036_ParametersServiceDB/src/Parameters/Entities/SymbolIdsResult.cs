namespace ParametersServiceDB.Parameters.Entities
{
    /// <summary>
    /// A unit's symbol type ids.
    /// </summary>
    public class SymbolIdsResult
    {
        public string? UnitId { get; set; }

        public List<string>? SymbolIds { get; set; }
    }
}
