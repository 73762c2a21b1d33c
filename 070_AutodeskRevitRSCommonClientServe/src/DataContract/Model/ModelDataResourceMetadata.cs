using System;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// This data will be stoed to the ResourceMap.
    /// </summary>
    [DataContract(Name = "ModelDataResourceMetadata", Namespace = CommonConstants.WcfNamespace)]
    public class ModelDataResourceMetadata
    {
        // Size of a single resource in bytes.
        [DataMember(Name = "ResourceSize")]
        public UInt64 ResourceSize { get; private set; }

        /// <summary>
        /// Parameterless constructor for the deserializer. ResourceSize stays 0 until it is set.
        /// </summary>
        public ModelDataResourceMetadata() { }

        public ModelDataResourceMetadata(UInt64 resourceSize)
        {
            ResourceSize = resourceSize;
        }
    }
}
