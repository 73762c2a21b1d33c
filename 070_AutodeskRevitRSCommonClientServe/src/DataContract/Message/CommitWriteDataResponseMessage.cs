/*
 * Wrapped commit response that returns the model identity as a header and, in the body, resource
 * info keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message {

    [MessageContract(WrapperName = "CommitWriteDataResponseMessage", WrapperNamespace = Namespaces.MESSAGE_NAMESPACE, IsWrapped = true)]
    public class CommitWriteDataResponseMessage {
        [MessageHeader(Namespace = Namespaces.MESSAGE_NAMESPACE)]
        public ModelIdentity ModelIdentity { get; set; }

        /// <summary>
        /// The body member is a dictionary keyed by string despite its List name, and its wire name
        /// is set explicitly to match the property.
        /// </summary>
        [MessageBodyMember(Name = "ResourcePathInfoList", Namespace = Namespaces.MESSAGE_NAMESPACE, Order = 0)]
        public IDictionary<String, ModelDataResourceInfo> ResourcePathInfoList { get; set; }
    }
}
