namespace ParametersServiceDB.Parameters.Entities
{
    /// <summary>
    /// A parameter definition with its metadata (categories, group, instance/type association, visibility).
    /// </summary>
    public class Parameter
    {
        public string? Id { get; set; }

        public string? Name { get; set; }

        public List<Metadata> Metadata { get; set; } = new List<Metadata>();
    }
}
