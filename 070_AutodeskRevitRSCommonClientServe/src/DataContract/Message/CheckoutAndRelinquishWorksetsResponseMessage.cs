/*
 * Returns a checkout-and-relinquish call's workset update data as a stream body, and disposing the
 * message closes that stream. The caller owns the message and should dispose it after reading the
 * stream, because the stream stays open until then.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Message
{
    [MessageContract(
		  WrapperName = "CheckoutAndRelinquishWorksetsResponseMessage"
		, WrapperNamespace = "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
		, IsWrapped = true
	)]
    public class CheckoutAndRelinquishWorksetsResponseMessage : IDisposable
    {
        [MessageBodyMember(
            Namespace = "http://Autodesk.Revit.RS.Common.ClientServer.DataContract.Message"
            ,Order = 0
            )]
        public global::System.IO.Stream PermissionsWorksetsUpdateData { get; set; }

        #region IDisposable Members
        public CheckoutAndRelinquishWorksetsResponseMessage() { }

        public void Dispose()
        {
            // The null check lets Dispose run on a message whose stream was never set.
            if (PermissionsWorksetsUpdateData != null)
            {
                PermissionsWorksetsUpdateData.Close();
            }
        }
        #endregion
    }
}
