/*
 * Wrapped message contract whose wrapper element is named BeginWriteDataRequestMessage rather than
 * the class name. It carries the same headers as CommitWriteDataRequest, but its body holds only
 * the comment, folder, model name and cloud worksharing flag.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "BeginWriteDataRequestMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped=true)]
    public class CommitWriteDataRequestMessage: ModelSessionTokenRequestMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelDataAccessToken DataAccessToken { get; set; }

        [MessageHeader( Namespace = Namespaces.MESSAGE_NAMESPACE )]
        public ModelVersion LocalNewModelVersion { get; set; }

        /// <summary>
        /// Body orders 0 to 3 do not match CommitWriteDataRequest, where Resources takes order 1,
        /// so the two contracts are not interchangeable on the wire.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public String Comment { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 1)]
        public String FolderId { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 2)]
        public String ModelName { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 3)]
        public Boolean EnableCloudWorksharing { get; set; }
    }
}
