/*
 * Before each client operation call, scans the call's input arguments for a ServiceSessionToken,
 * passed directly or held in a SessionTokenRequestMessage or ModelSessionTokenRequestMessage, and
 * hands each one found to removeSensitiveData. Results of the call are not inspected.
 */
using System.ServiceModel.Dispatcher;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;
using System.Collections.Concurrent;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    public class OAuthDataParameterInspector : IParameterInspector
    {
        #region IParameterInspector Members

        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
        {
        }


        public object BeforeCall(string operationName, object[] inputs)
        {
            removeScretDataParameterOfServiceSessionToken(inputs);
            // Null correlation state, since AfterCall ignores it.
            return null;
        }
        #endregion

        private void removeScretDataParameterOfServiceSessionToken(object[] inputs)
        {
            if(inputs == null)
            {
                return;
            }
            foreach(var input in inputs)
            {
                // The type checks run in order and stop at the first match; a message whose
                // SessionToken is null passes null on.
                if (input is ServiceSessionToken)
                {
                    ServiceSessionToken session = input as ServiceSessionToken;
                    removeSensitiveData(ref session);
                }
                else if (input is SessionTokenRequestMessage)
                {
                    ServiceSessionToken session = (input as SessionTokenRequestMessage).SessionToken;
                    removeSensitiveData(ref session);
                }
                else if (input is ModelSessionTokenRequestMessage)
                {
                    ServiceSessionToken session = (input as ModelSessionTokenRequestMessage).SessionToken;
                    removeSensitiveData(ref session);
                }
            }
        }

        /// <summary>
        /// Reassigning token here changes only the caller's local variable, not the entry in inputs
        /// or the message's property; any change meant to reach the sent call must be made on the
        /// object itself.
        /// </summary>
        private void removeSensitiveData(ref ServiceSessionToken token)
        {
        }
    }
}
