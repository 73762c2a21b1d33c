// Stand-in for the host's sign-in service: AdWebServicesBase, the session's signed-in user. Nobody is signed in unless the host's --sign-in or a test signs someone in.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.SSONET;

namespace Autodesk.Revit
{
    public class AdWebServicesBase
    {
        private static readonly AdWebServicesBase s_instance = new AdWebServicesBase();

        private readonly List<IAdWebServicesObserver> m_observers = new List<IAdWebServicesObserver>();
        private string m_userName;
        private string m_token;
        private DateTime m_expires;

        public static AdWebServicesBase GetInstance() => s_instance;

        public bool IsLoggedIn() => m_userName != null;

        /// <summary>True when a user signed in and the sign-in has run out.</summary>
        public bool IsLoginExpired() => m_userName != null && DateTime.UtcNow >= m_expires;

        /// <summary>The token runs out with the sign-in.</summary>
        public bool IsTokenExpired() => IsLoginExpired();

        public void RefreshToken(bool waitToFinish) => RefreshOAuth2Token(waitToFinish);

        /// <summary>No staging servers here: the session is on production.</summary>
        public bool IsUsingStagingServer() => false;

        /// <summary>No development servers here either.</summary>
        public bool IsUsingDevelopmentServer() => false;

        public AdWebServicesEnvironment Environment => IsUsingStagingServer() ? AdWebServicesEnvironment.Staging : AdWebServicesEnvironment.Production;

        /// <summary>The signed-in user's token; empty when nobody is signed in or the sign-in ran out.</summary>
        public string GetOAuth2AccessToken() => IsLoggedIn() && !IsLoginExpired() ? m_token : string.Empty;

        /// <summary>Issues the signed-in user a new token; does nothing when nobody is signed in.</summary>
        public void RefreshOAuth2Token(bool waitToFinish)
        {
            if (!IsLoggedIn()) return;
            m_token = Guid.NewGuid().ToString("N");
            Notify(o => o.TokenRefreshed());
        }

        public string GetUserId() => m_userName ?? string.Empty;

        public string GetLoginUserName() => m_userName ?? string.Empty;

        /// <summary>No app-exchange server is known here.</summary>
        public string GetExchangeUrl() => string.Empty;

        /// <summary>No sign-in server signs the address here: it comes back as given.</summary>
        public string GetSignedURL(string destinationUrl, bool isEncoded) => destinationUrl;

        public void AddObserver(IAdWebServicesObserver observer) => m_observers.Add(observer ?? throw new ArgumentNullException(nameof(observer)));

        public void RemoveObserver(Guid id) => m_observers.RemoveAll(o => o.GetId() == id);

        /// <summary>Signs a user in for the given time (the host's sign-in screen, or a test).</summary>
        public void SignIn(string userName, TimeSpan validFor)
        {
            m_userName = userName ?? throw new ArgumentNullException(nameof(userName));
            m_expires = DateTime.UtcNow + validFor;
            m_token = Guid.NewGuid().ToString("N");
            Notify(o => o.LoggedIn());
        }

        public void SignOut()
        {
            if (m_userName == null) return;
            Notify(o => o.LoggingOut());
            m_userName = null;
            m_token = null;
            Notify(o => o.LoggedOut());
        }

        private void Notify(Action<IAdWebServicesObserver> call)
        {
            foreach (IAdWebServicesObserver observer in m_observers.ToList()) call(observer);
        }
    }
}
