/*
 * Wrapped message contract for committing written model data. The data access token and the new
 * local version go as headers. The comment, resources, folder, model name, cloud worksharing flag
 * and AECDM data are body members in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {
    [MessageContract(WrapperName = "CommitWriteDataRequest", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class CommitWriteDataRequest: ModelSessionTokenRequestMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelDataAccessToken DataAccessToken { get; set; }

        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelVersion LocalNewModelVersion { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public String Comment { get; set; }

        /// <summary>
        /// Orders 0 to 6 fix the wire sequence of the body members, so renumbering them changes the
        /// serialized message.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 1)]
        public IList<ModelDataResource> Resources { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 2)]
        public String FolderId { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 3)]
        public String ModelName { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 4)]
        public Boolean EnableCloudWorksharing { get; set; }

        /// <summary>
        /// Still a serialized body member at order 5 even though it is marked obsolete; the
        /// attribute points callers to AecdmResourceManifestKey at order 6.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 5)]
        [Obsolete("This property is obsolete, use AecdmResourceManifestKey instead.")]
        public IList<AecdmResource> AecdmResources { get; set; }

        [MessageBodyMember(Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 6)]
        public String AecdmResourceManifestKey { get; set; }
    }
}
