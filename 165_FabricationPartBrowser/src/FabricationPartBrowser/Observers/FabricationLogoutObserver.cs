/*
 * Acts as a single shared observer of web service sign-in events. LoggedIn and LoggingOut are
 * forwarded to the browser application when it exists. The other callbacks do nothing, and
 * AboutToLogout always returns true.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.SSONET;

namespace FabricationPartBrowser.Observers
{
    public class FabricationLogoutObserver : IAdWebServicesObserver
    {
        private Guid m_guid;

        /// <summary>
        /// The instance is created on the first call and reused afterwards, so GetId keeps
        /// returning the same GUID.
        /// </summary>
        public static FabricationLogoutObserver GetInstance()
        {
            if (instance == null)
            {
                instance = new FabricationLogoutObserver();
            }
            return instance;
        }

        private FabricationLogoutObserver()
        {
            // A fresh GUID per instance serves as this observer's identity for GetId.
            m_guid = Guid.NewGuid();
        }

        #region IAdWebServicesObserver implementation
        public void LoggedOut()
        {
        }

        #endregion

        #region IAdWebServicesObserver implementation
        public Guid GetId()
        {
            return m_guid;
        }
        #endregion

        public void LoggedIn()
        {
            if (FabPartBrowserApplication.getInstance() != null)
            {
                FabPartBrowserApplication.getInstance().HandleLogIn();
            }
        }

        /// <summary>
        /// Logout handling runs here, before logout completes; LoggedOut itself does nothing.
        /// </summary>
        public void LoggingOut()
        {
            if (FabPartBrowserApplication.getInstance() != null)
            {
                FabPartBrowserApplication.getInstance().HandleLogOut();
            }
        }

        public void ServerChanged()
        {
        }

        public void TokenRefreshed()
        {
        }

        public void AccountCreated()
        {
        }

        public Boolean AboutToLogout()
        {
            return (true);
        }
        private static FabricationLogoutObserver instance;
    }
}
