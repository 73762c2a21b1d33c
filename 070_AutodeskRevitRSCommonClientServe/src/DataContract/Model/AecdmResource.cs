/*
 * Holds one resource record (a string payload, a 64-bit size and a type tag) that can travel as a
 * data contract or in the hand-written binary form, and can be copied. The binary writer and
 * reader must handle the fields in the same order: the string, then the Int64, then the type as an
 * Int32.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [Obsolete("This class is deprecated and will be removed in future versions.")]
    [DataContract(Name = "AecdmResource", Namespace = "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Model")]
    public class AecdmResource: ISerializableData, ICloneable
    {
        [DataMember(Name = "ResourceObject")]
        public string ResourceObject { get; set; }
        
        [DataMember(Name = "Size")]
        public Int64 Size { get; set; }

        [DataMember(Name = "ResourceType")]
        public AecdmResourceType ResourceType { get; set; }

        /// <summary>
        /// Starts with an empty string, a size of zero and the None type, so serialize has a
        /// non-null string to write.
        /// </summary>
        public AecdmResource()
        {
            ResourceObject = "";
            Size = 0;
            ResourceType = AecdmResourceType.None;
        }

        /// <summary>
        /// Rejects a null payload. String.Clone returns the same string instance, so the payload is
        /// shared rather than duplicated.
        /// </summary>
        public AecdmResource(string resourceObject, Int64 size, AecdmResourceType resourceType)
        {
            if (resourceObject == null)
                throw new ArgumentNullException("resourceObject");
            ResourceObject = resourceObject.Clone() as string;
            Size = size;
            ResourceType = resourceType;
        }

        public AecdmResource(AecdmResource rhs)
        {
            if (rhs == null)
                throw new ArgumentNullException("rhs");
            ResourceObject = rhs.ResourceObject.Clone() as string;
            Size = rhs.Size;
            ResourceType = rhs.ResourceType;
        }

        virtual public void serialize(BinaryWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            writer.Write(ResourceObject);
            writer.Write(Size);
            // The enum is written as a 4-byte integer, and deserialize casts whatever integer it
            // reads back to AecdmResourceType without checking its range.
            writer.Write((Int32)ResourceType);
        }
        
        virtual public void deserialize(BinaryReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            ResourceObject = reader.ReadString();
            Size = reader.ReadInt64();
            ResourceType = (AecdmResourceType)(reader.ReadInt32());
        }

        /// <summary>
        /// Builds a separate AecdmResource through the copy constructor.
        /// </summary>
        virtual public Object Clone()
        {
            return new AecdmResource(this);
        }
    }
}
