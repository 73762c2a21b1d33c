using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract(Name="DataFormatVersion", Namespace= Namespaces.MODEL_NAMESPACE)]
    public enum DataFormatVersion {
        /// <summary>
        /// Content hash for global data, table, element, setting, increment, steel increment.
        /// </summary>
        [EnumMember]
        First = 0,

        /// <summary>
        /// Support for content documents creation time.
        /// </summary>
        [EnumMember]
        HaveContentDocumentsStream = 1,

        /// <summary>
        /// Support for transmission data.
        /// </summary>
        [EnumMember]
        HaveTransmissionDataStream = 2,

        /// <summary>
        /// Support for project information.
        /// </summary>
        [EnumMember]
        HaveProjectInformationStream = 3,

        /// <summary>
        /// Support for special stream for link.
        /// </summary>
        [EnumMember]
        HaveLinkDataStream = 4,
    
        /// <summary>
        /// Latest has no EnumMember. It must point at the newest format whenever one is appended.
        /// </summary>
        Latest = HaveLinkDataStream,
    }
}
