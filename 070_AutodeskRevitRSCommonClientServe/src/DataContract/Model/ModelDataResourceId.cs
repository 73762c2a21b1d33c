/*
 * Identifies one resource of a model by a resource type and a number, for use in requests and data
 * contracts. Two formats are supported: the data contract members for the contract serializer, and
 * a hand-written binary layout through serialize and deserialize. Equality, hashing and ordering
 * all use both fields, so ids work as keys in hashed and sorted collections. Non-element resources
 * are built through CreateNonElementResourceId, which always gives the number zero.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class for resource id may be used by RevitProxy / UI Servers etc. to request the resources.
    /// </summary>
    [DataContract(Name = "ModelDataResourceId", Namespace = CommonConstants.WcfNamespace)]
    public class ModelDataResourceId : ISerializableData, IComparable<ModelDataResourceId>
    {
        /// <summary>
        /// Both members have private setters, so after construction they change only through
        /// deserialize or the contract deserializer.
        /// </summary>
        [DataMember(Name = "ResourceType")]
        public ModelDataResourceType ResourceType { get; private set; }

        [DataMember(Name = "ResourceNumber")]
        public uint ResourceNumber { get; private set; }

        /// <summary>
        /// Default constructor, intended for use by deserializer.
        /// </summary>
        public ModelDataResourceId() { }

        public ModelDataResourceId(ModelDataResourceType type, uint number)
        {
            ResourceType = type;
            ResourceNumber = number;
        }

        #region ISerializableData

        /// <summary>
        /// Binary layout is the type as a 4-byte int followed by the number as a 4-byte uint, 8
        /// bytes in all; deserialize must read the same two values in the same order.
        /// </summary>
        public virtual void serialize(BinaryWriter writer)
        {
            writer.Write((int)ResourceType);
            writer.Write(ResourceNumber);
        }

        /// <summary>
        /// Overwrites this instance in place; the enum cast does not check that the int read is a
        /// defined ModelDataResourceType value.
        /// </summary>
        public virtual void deserialize(BinaryReader reader)
        {
            ResourceType = (ModelDataResourceType)reader.ReadInt32();
            ResourceNumber = reader.ReadUInt32();
        }
        #endregion

        #region IComparable

        /// <summary>
        /// Orders by type first and by number only when types tie, so (type A, 9) sorts before
        /// (type B, 1) whenever A sorts before B; a null argument sorts before this instance.
        /// </summary>
        public virtual int CompareTo(ModelDataResourceId other)
        {
            if (other == null)
            {
                return 1;
            }
            int cmpResult = ResourceType.CompareTo(other.ResourceType);
            if (cmpResult == 0)
            {
                cmpResult = ResourceNumber.CompareTo(other.ResourceNumber);
            }
            return cmpResult;
        }
        #endregion

        #region Object Methods

        public override bool Equals(object obj)
        {
            // An object is equal if it's not null, is a ModelResourceId object 
            // and has the same id as this object. 
            ModelDataResourceId newObj = obj as ModelDataResourceId;
            return ((null != newObj) 
                && (ResourceType.Equals(newObj.ResourceType)) 
                && (ResourceNumber.Equals(newObj.ResourceNumber)));
        }

        /// <summary>
        /// Combines both fields, e.g. type value 3 and number 5 give 3 * 99 + 5 = 302; ids that are
        /// equal always get the same hash because both fields feed into it.
        /// </summary>
        public override int GetHashCode()
        {
            const int PrimeNumber = 99;
            return ((int)ResourceType * PrimeNumber) + (int)ResourceNumber;
        }
        #endregion

        public override string ToString()
        {
            return string.Format("ModelResourceId(type={0}, number={1})", ResourceType.ToString(), ResourceNumber);
        }

        /// <summary>
        /// Reference check first makes two nulls equal; a single null is unequal; otherwise defers
        /// to Equals so operators and Equals always agree.
        /// </summary>
        public static bool operator ==(ModelDataResourceId resId1, ModelDataResourceId resId2)
        {
            if (ReferenceEquals(resId1, resId2))
            {
                return true;
            }
            if (resId1 is null || resId2 is null)
            {
                return false; 
            }
            return resId1.Equals(resId2);
        }

        public static bool operator !=(ModelDataResourceId resId1, ModelDataResourceId resId2)
        {
            return !(resId1 == resId2);
        }

        /// <summary>
        /// Rejects the three element-stream types with ArgumentException, whose message holds the
        /// enum type name and value; any other type yields an id with number 0, so two calls with
        /// the same type give ids that are equal.
        /// </summary>
        public static ModelDataResourceId CreateNonElementResourceId(ModelDataResourceType type)
        {
            if (ModelDataResourceType.ElementStream == type || ModelDataResourceType.SteelIncrementStream == type || ModelDataResourceType.ElementIndexesStream == type)
            {
                throw new global::System.ArgumentException(type.GetType().Name + " = " + type.ToString() + " is not a non-element resource.");
            }

            // The following assume that non-element resources won't have a resource number.
            return new ModelDataResourceId(type, 0u);
        }
    }
}
