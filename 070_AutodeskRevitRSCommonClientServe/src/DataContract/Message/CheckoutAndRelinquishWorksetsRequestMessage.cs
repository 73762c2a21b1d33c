/*
 * Carries one workset checkout-and-relinquish request over WCF as a wrapped message. Two header
 * values tie the request to the client's local model version and to a base permissions
 * transaction, and the workset data travels in the body. It extends the session-token request
 * message, so the inherited members travel with it as well.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message
{
    [MessageContract(
		  WrapperName = "CheckoutAndRelinquishWorksetsRequestMessage"
		, WrapperNamespace = "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
		, IsWrapped = true
	 )
	]
    public class CheckoutAndRelinquishWorksetsRequestMessage : ModelSessionTokenRequestMessage
    {
        /// <summary>
        /// Sent as a message header rather than in the body, alongside BasePermTransactionId.
        /// </summary>
        [MessageHeader(
            Namespace="http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
          )
        ]
        public ModelVersion LocalModelVersion
        {
            get;
            set;
        }

        [MessageHeader(
            Namespace="http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
          )
        ]
        public PermissionsTransactionId BasePermTransactionId
        {
            get;
            set;
        }

        /// <summary>
        /// Order = 0 makes this the first, and here the only, body member inside the wrapper
        /// element.
        /// </summary>
        [MessageBodyMember(
              Namespace = "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
            , Order = 0
          )
        ]
        public CheckoutAndRelinquishWorksetsData WorksetsData
        {
            get;
            set;
        }

        /// <summary>
        /// WCF's message serializer creates the instance through this constructor and then fills in
        /// the properties.
        /// </summary>
        public CheckoutAndRelinquishWorksetsRequestMessage() 
        { }
    }
}
