using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess
{
    /// <summary>
    /// Encapsulates configuration of a data storage layer
    /// </summary>
    [DataContract(
          Name      = "RevitServerStorageConfiguration"
        , Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
    )]
    public class RevitServerStorageConfiguration
    {
        /// <summary>
        /// A provider that encapsulates extraction of model data from a requested rc-local/rc-online shared model
        /// </summary>
        [DataMember(Name="ProviderName")]
        public String ProviderName
        {
            // Set only through the constructor or by deserialization.
            get;
            private set;
        }

        /// <summary>
        /// A data structure containing all non-provider specific attributes required for all Revit Server storage.
        /// </summary>
        [DataMember(Name = "Attributes")]
        public Dictionary<String, String> Attributes
        {
            get;
            private set;
        }

        /// <summary>
        /// The default constructor leaves both members null.
        /// </summary>
        public RevitServerStorageConfiguration() { }

        public RevitServerStorageConfiguration(Dictionary<String, String> attributes, String providerName)
        {
            // The dictionary is stored by reference, so later changes by the caller show through.
            Attributes   = attributes;
            ProviderName = providerName;
        }
    }
}
