using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class for resource information stored on RevitServer and return to RevitProxy / UI Servers etc..
    /// </summary>
    [DataContract(Name = "ModelDataResourceInfo", Namespace = CommonConstants.WcfNamespace)]
    public class ModelDataResourceInfo : ISerializableData, IComparable<ModelDataResourceInfo>
    {
        [DataMember(Name = "ResourceId")]
        public ModelDataResourceId ResourceId { get; private set; }

        [DataMember(Name = "Revision")]
        public uint Revision { get; private set; }

        [DataMember(Name = "ResourceFileName")]
        public string ResourceFileName { get; set; }
		[DataMember(Name = "TimelineVersion")]
		public uint TimelineVersion { get; set; }

		/// <summary>
		/// Default constructor, intended for use by deserializer.
		/// </summary>
		public ModelDataResourceInfo() { }

        public ModelDataResourceInfo(ModelDataResourceId resId, uint revision)
        {
            ResourceId = resId;
            Revision = revision;
        }

        #region ISerializableData

        /// <summary>
        /// Only the id and the revision are written. ResourceFileName and TimelineVersion are not
        /// part of the binary form and must travel some other way.
        /// </summary>
        public virtual void serialize(BinaryWriter writer)
        {
            ResourceId.serialize(writer);
            writer.Write(Revision);

            // no need as the map store those metadata and it will be sent together with ResourceInfo in GetModelResourceInfo.
        }

        /// <summary>
        /// Reuses an existing ResourceId when one is present and creates one only when it is null,
        /// so the id is filled in place.
        /// </summary>
        public virtual void deserialize(BinaryReader reader)
        {
            if (ResourceId == null)
            {
                ResourceId = new ModelDataResourceId();
            }
            ResourceId.deserialize(reader);
            Revision = reader.ReadUInt32();

            // no need as the map store those metadata and it will be sent together with ResourceInfo in GetModelResourceInfo.
        }
        #endregion

        #region IComparable

        public virtual int CompareTo(ModelDataResourceInfo other)
        {
            if (other == null)
            {
                return 1;
            }
            // Orders by resource id, then by revision. This throws if this ResourceId is null.
            int cmpResult = ResourceId.CompareTo(other.ResourceId);
            if (cmpResult == 0)
            {
                cmpResult = Revision.CompareTo(other.Revision);
            }
            return cmpResult;
        }
        #endregion

        #region Object Methods

        public override bool Equals(object obj)
        {
            // An object is equal if it's not null, is a ModelResourceData object 
            // and has the same resource id and revision as this object. 
            ModelDataResourceInfo newObj = obj as ModelDataResourceInfo;
            return ((null != newObj) 
                && (ResourceId.Equals(newObj.ResourceId)) 
                && ((Revision.Equals(newObj.Revision))));
        }

        /// <summary>
        /// Hashes on the id alone, so infos with the same id and different revisions share a
        /// bucket. This stays consistent with Equals, which also requires the ids to match.
        /// </summary>
        public override int GetHashCode()
        {
            return ResourceId.GetHashCode();
        }
        #endregion

        public override string ToString()
        {
            return string.Format("ModelDataResourceInfo({0}, Revision={1})", ResourceId.ToString(), Revision);
        }
    }
}
