namespace ParametersServiceDB.Parameters.Entities
{
    /// <summary>
    /// One page of parameter definitions.
    /// </summary>
    public class ParametersPage
    {
        public List<Parameter> Results { get; set; } = new List<Parameter>();
    }
}
