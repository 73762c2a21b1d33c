using System;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    /// <summary>
    /// This is a bit-flag set. Each new member needs the next unused power of two, so the next one
    /// is 0x02.
    /// </summary>
    [DataContract(Name = "ModelProperties", Namespace = Namespaces.MODEL_NAMESPACE), Flags]
    public enum ModelProperties {
        [EnumMember]
        None = 0,
        /// <summary>
        /// The bit is set if the model does not support shared elements.
        /// </summary>
        [EnumMember]
        NonWorkshared = 0x01
    };
}
