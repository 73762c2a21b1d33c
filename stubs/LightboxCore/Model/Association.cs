// Stands in for the association engine library: Association, a link between a local element (or group) and an element of a referenced model.
namespace LightboxCore.Model
{
    public class Association
    {
        public int Id { get; set; } = -1;
        public string LocalId { get; set; }
        public int ReferenceId { get; set; } = -1;
        public string ExternalId { get; set; }
        public int RulesSetId { get; set; } = -1;
        public int Version { get; set; } = -1;
        public bool IsLocalGroup { get; set; }
        public bool IsExternalGroup { get; set; }

        public Association()
        {
        }

        public Association(Association other)
        {
            Id = other.Id;
            LocalId = other.LocalId;
            ReferenceId = other.ReferenceId;
            ExternalId = other.ExternalId;
            RulesSetId = other.RulesSetId;
            Version = other.Version;
            IsLocalGroup = other.IsLocalGroup;
            IsExternalGroup = other.IsExternalGroup;
        }

        public Association(string localId, int referenceId, string externalId, int rulesSetId, int version)
        {
            LocalId = localId;
            ReferenceId = referenceId;
            ExternalId = externalId;
            RulesSetId = rulesSetId;
            Version = version;
        }

        public Association Copy()
        {
            return (Association)MemberwiseClone();
        }
    }
}
