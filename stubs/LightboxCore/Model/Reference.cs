// Stands in for the association engine library: Reference, a model (cloud item lineage or the local project) that associations point into.
namespace LightboxCore.Model
{
    public class Reference
    {
        public int Id { get; set; } = -1;
        public string ProjectId { get; set; }
        public string ProjectRegion { get; set; }
        public string LineageId { get; set; }
        public int LastKnownVersion { get; set; } = -1;
        public int RulesSetId { get; set; } = -1;
        /// <summary>Set for a reference to an element of the local project rather than a model.</summary>
        public string ElementId { get; set; }

        public Reference Copy()
        {
            return (Reference)MemberwiseClone();
        }
    }
}
