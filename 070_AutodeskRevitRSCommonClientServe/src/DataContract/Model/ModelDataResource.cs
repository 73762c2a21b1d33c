using System;
using System.Linq;
using System.ServiceModel;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// Designates the class as a data contract for binary serialization, with a name and namespace
    /// different from the default C++ equivalent.
    /// </summary>
    [DataContract(
       Name        = "ModelDataResource",
       Namespace   = "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Model")]
    public class ModelDataResource
        : ISerializableData, IComparable<ModelDataResource>, ICloneable
    {
        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// An ID for representing a resource with the C++ equivalent ModelDataResource.
        /// </summary>
        [DataMember(Name = "Id")]
        public ModelDataResourceId Id
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// The revision where the resource was last written.
        /// </summary>
        [DataMember(Name = "Revision")]
        public int Revision
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// The name of the resource.
        /// </summary>
        [DataMember(Name = "Name")]
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Version.  To be used later when version checking will 
        /// be necessary.
        /// </summary>
        [DataMember(Name = "Version")]
        public int Version
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// The most recent operation performed on this resource.
        /// </summary>
        [DataMember(Name = "Operation")]
        public ModelDataResourceWriteAction Operation
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// A string representing an object to be stored in the resource.
        /// It is intended that this string will be deserialized in the
        /// resource store code.
        /// </summary>
        [DataMember(Name = "ResourceObject")]
        public string ResourceObject
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// The size of the contents of the resource.
        /// </summary>
        [DataMember(Name = "Size")]
        public Int64 Size
        {
            get; set;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Standard constructor.  Default the header to invalid.
        /// </summary>
        public ModelDataResource()
        {
            Id = new ModelDataResourceId();
            Revision = 0;
            Name = "";
            Version = 0;
            // Add is the default operation for a new resource.
            Operation = ModelDataResourceWriteAction.Add;
            ResourceObject = "";
            Size = 0;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Standard parameterized constructor.
        /// </summary>
        /// <param name="id">The unique identifier of the resource in the model.</param>
        /// <param name="revision">The revision where the resource was last written.</param>
        /// <param name="name">The name of the resource.</param>
        /// <param name="version">The version.</param>
        /// <param name="operation">The most recent operation performed on this resource.</param>
        /// <param name="resourceObject">A string representing an object to be stored in the resource.</param>
        /// <param name="size">The size of the resource.</param>
        public ModelDataResource(ModelDataResourceId id, int revision, string name, int version, 
            ModelDataResourceWriteAction operation, string resourceObject, Int64 size)
        {
            // A new id is built from the type and number so that it is not shared with the
            // argument.
            Id = new ModelDataResourceId(id.ResourceType, id.ResourceNumber);
            Revision = revision;
            // Throws NullReferenceException if name or resourceObject is null, since Clone is
            // called on them; string.Clone returns the same instance.
            Name = name.Clone() as string;
            Version = version;
            Operation = operation;
            ResourceObject = resourceObject.Clone() as string;
            Size = size;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Standard copy constructor. Perform a deep copy to allow for
        /// stronger safety.
        /// 
        /// </summary>
        /// <param name="rhs">An object of equivalent class, to which this will
        /// be assigned to.</param>
        public ModelDataResource(ModelDataResource rhs)
        {
            Id = new ModelDataResourceId(rhs.Id.ResourceType, rhs.Id.ResourceNumber);
            Revision = rhs.Revision;
            Name = rhs.Name.Clone() as string;
            Version = rhs.Version;
            Operation = rhs.Operation;
            ResourceObject = rhs.ResourceObject.Clone() as string;
            Size = rhs.Size;
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Serialize to a binary stream.
        /// Compatible with deserialize()
        /// </summary>
        public virtual void serialize(BinaryWriter writer)
        {
            Id.serialize(writer);
            writer.Write(Revision);
            // BinaryWriter.Write(string) throws on null and writes a length prefix; ReadString
            // relies on that prefix.
            writer.Write(Name);
            writer.Write(Version);
            // The operation travels as an Int32; the cast back does not check that the number is
            // one of the enum's values.
            writer.Write((int)Operation);
            writer.Write(ResourceObject);
            // Size is written as 8 bytes; the reader must use ReadInt64.
            writer.Write(Size);
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Deserialize object from a binary stream.
        /// Compatible with serialize().
        /// </summary>
        public virtual void deserialize(BinaryReader reader)
        {
            Id.deserialize(reader);
            Revision = reader.ReadInt32();
            Name = reader.ReadString();
            Version = reader.ReadInt32();
            Operation = (ModelDataResourceWriteAction)reader.ReadInt32();
            ResourceObject = reader.ReadString();
            Size = reader.ReadInt64();
        }

        /// <summary>
        /// \ingroup
        /// ProjModLib
        /// 
        /// Compares this ModelDataResource to another, compares only based on IDs.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns> -1 if this object is less than the argument, 1 if this object is greater than the
        /// argument, and 0 if the objects are equal.
        /// </returns>
        public virtual int CompareTo(ModelDataResource rhs)
        {
            // A null argument, or one with a null Id, counts as smaller.
            if (rhs == null || rhs.Id == null)
            {
                return 1;
            }
            return Id.CompareTo(rhs.Id);
        }

        public override bool Equals(Object obj)
        {
            ModelDataResource rhs = obj as ModelDataResource;

            // Name and ResourceObject are compared ignoring case under the current culture, so the
            // result can depend on the machine's culture.
            return rhs != null
                && Id.Equals(rhs.Id)
                && Revision == rhs.Revision
                && Name.Equals( rhs.Name, StringComparison.CurrentCultureIgnoreCase )
                && Version == rhs.Version
                && Operation == rhs.Operation
                && ResourceObject.Equals( rhs.ResourceObject, StringComparison.CurrentCultureIgnoreCase )
                && Size == rhs.Size;
        }

        public override int GetHashCode()
        {
            // Hashes the Id alone, which Equals also requires to match.
            return Id.GetHashCode();
        }

        public virtual object Clone()
        {
            return new ModelDataResource(this);
        }
    }
}
