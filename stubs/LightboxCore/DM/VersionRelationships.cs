// Stands in for the association engine library: VersionRelationships, what a version links to (its derivatives, its item).
namespace LightboxCore.DM
{
    public class VersionRelationships
    {
        public class Relation
        {
            public class RelationData
            {
                public string Type { get; set; }
                public string Id { get; set; }
            }

            public RelationData Data { get; set; }
        }

        public Relation Derivatives { get; set; }
        public Relation Item { get; set; }
    }
}
