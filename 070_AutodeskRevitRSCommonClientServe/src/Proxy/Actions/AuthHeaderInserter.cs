/*
 * Adds an Authorization header, and when set an x-ads-id-token header, to each outgoing WCF client
 * request, taking both values from static properties shared across the process. The action classes
 * wrap new instances of this inspector in an endpoint behaviour, so setting OAuthHeader once
 * affects every channel. While OAuthHeader is null, requests go out unchanged.
 */
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    public class AuthHeaderInserter : IClientMessageInspector
    {
        #region properties
        /// <summary>
        /// Static, so one value serves every channel and thread; it is read on each send, so a
        /// change applies to later requests.
        /// </summary>
        public static string OAuthHeader
        {
            get;
            set;
        }
        public static string IdToken
        {
            get;
            set;
        }
        #endregion

        #region IClientMessageInspector implementation

        /// <summary>
        /// This inserter is not act on response
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            // Do nothing
        }


        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if(OAuthHeader == null)
            {
                return null;
            }
            HttpRequestMessageProperty httpRequestMessage = null;
            // Set the Authorization header.
            object httpRequestMessageObject;
            // An HTTP property already on the message is reused so headers placed by other code
            // are kept; a new one is added only if none exists or it is of another type.
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out httpRequestMessageObject))
            {
                httpRequestMessage = httpRequestMessageObject as HttpRequestMessageProperty;
            }
            if (httpRequestMessage == null)
            {
                httpRequestMessage = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestMessage);
            }


            httpRequestMessage.Headers["Authorization"] = OAuthHeader;
            if(IdToken != string.Empty)
            {
                httpRequestMessage.Headers["x-ads-id-token"] = IdToken;
            }
            // Null correlation state, since AfterReceiveReply does nothing with it.
            return null;
        }

        #endregion



    }
}
