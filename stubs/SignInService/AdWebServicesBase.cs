// Stand-in for the host's sign-in service: AdWebServicesBase, the session's signed-in user. Nobody is signed in unless a test signs someone in.
using System;

namespace Autodesk.Revit
{
    public class AdWebServicesBase
    {
        private static readonly AdWebServicesBase s_instance = new AdWebServicesBase();

        private string m_userName;
        private DateTime m_expires;

        public static AdWebServicesBase GetInstance() => s_instance;

        public bool IsLoggedIn() => m_userName != null;

        /// <summary>True when a user signed in and the sign-in has run out.</summary>
        public bool IsLoginExpired() => m_userName != null && DateTime.UtcNow >= m_expires;

        /// <summary>Signs a user in for the given time (tests only: the stand-in has no sign-in screen).</summary>
        public void SignIn(string userName, TimeSpan validFor)
        {
            m_userName = userName ?? throw new ArgumentNullException(nameof(userName));
            m_expires = DateTime.UtcNow + validFor;
        }

        public void SignOut() => m_userName = null;
    }
}
