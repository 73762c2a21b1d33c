using Newtonsoft.Json.Linq;

namespace ParametersServiceDB.Parameters.Entities
{
    /// <summary>
    /// One metadata entry of a parameter: its id and a value of any JSON type.
    /// </summary>
    public class Metadata
    {
        public string? Id { get; set; }

        public JToken Value { get; set; } = JValue.CreateNull();
    }
}
