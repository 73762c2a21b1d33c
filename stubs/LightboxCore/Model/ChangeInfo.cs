// Stands in for the association engine library: ChangeInfo, one change of an element of a referenced model.
using System.Collections.Generic;

namespace LightboxCore.Model
{
    public class ChangeInfo
    {
        public class PropertyOldNewMap
        {
            public string propCategory;
            public string propName;
            public string oldValue;
            public string newValue;
            public string propDisplayName;
            public string uom;
            public int displayPrecision = -1;
        }

        public int Id { get; set; } = -1;
        public int ReferenceId { get; set; } = -1;
        public string ExternalId { get; set; }
        /// <summary>The element's id in the viewer's object tree.</summary>
        public long OtgId { get; set; }
        public int CurrVersion { get; set; } = -1;
        public int PrevVersion { get; set; } = -1;
        public long? CurrLmvId { get; set; }
        public long? PrevLmvId { get; set; }
        public ChangeTypeEnum ChangeType { get; set; }
        public ModificationType ModificationType { get; set; }
        /// <summary>The element's bounding box before and after, when its geometry changed.</summary>
        public KeyValuePair<BoundingBox, BoundingBox>? GeomChange { get; set; }
        public Dictionary<string, PropertyOldNewMap> PropertiesChanges { get; set; } = new Dictionary<string, PropertyOldNewMap>();

        public ChangeInfo Copy()
        {
            var copy = (ChangeInfo)MemberwiseClone();
            copy.PropertiesChanges = new Dictionary<string, PropertyOldNewMap>(PropertiesChanges ?? new Dictionary<string, PropertyOldNewMap>());
            return copy;
        }
    }
}
