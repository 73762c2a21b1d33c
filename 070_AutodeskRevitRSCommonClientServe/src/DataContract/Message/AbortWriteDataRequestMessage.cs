using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message
{
    /// <summary>
    /// Explicit communication from the client to the server to extend a running data access, this might be
    /// to explicit abort a data access inside the contect of the data access token on the server.
    /// </summary>
    [MessageContract(
          WrapperName = "AbortWriteDataRequestMessage"
        , WrapperNamespace= "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
        , IsWrapped=true
     )
    ]
    public class AbortWriteDataRequestMessage : ModelSessionTokenRequestMessage
    {
        /// <summary>
        /// The data access token
        /// </summary>
        [MessageHeader(
            Namespace="http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
          )
        ]
        public ModelDataAccessToken DataAccessToken
        {
            // Sent as a message header, so the token travels alongside the inherited session token
            // fields.
            get;
            set;
        }

        /// <summary>
        /// <see cref="AbortWriteDataRequestMessage"/> constructor
        /// </summary>
        public AbortWriteDataRequestMessage()
        { }
    }
}
