/*
 * Wraps the SSO web-service objects behind IRevitSso and turns their callbacks into .NET events.
 * The constructor registers an SsoObserver that holds this instance; that observer calls
 * OnLoggedIn and OnLoggedOut. Token, user and URL queries go straight to the base service, and
 * SignIn goes to the UI service.
 */
using Autodesk.Revit.SSONETUI.Wrappers;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Sso
{
    [ExcludeFromCodeCoverage]
    public class RevitSso : IRevitSso
    {
        public event EventHandler LoggedIn;
        public event EventHandler LoggingOut;

        private readonly IAdWebServicesBase _baseSso;
        private readonly IAdWebServicesBaseUI _baseSsoUi;

        public RevitSso(IAdWebServicesBase adWebServicesBase, IAdWebServicesBaseUI adWebServicesBaseUI)
        {
            this._baseSso = adWebServicesBase;
            this._baseSsoUi = adWebServicesBaseUI;

            _baseSso.AddObserver(new SsoObserver(this));
        }

        /// <summary>
        /// No login state is cached: each read fetches the access token again, and a null or empty
        /// token counts as logged out.
        /// </summary>
        public bool IsLoggedIn => !string.IsNullOrEmpty(GetToken());

        public string GetToken() => _baseSso.GetOAuth2AccessToken();

        public string GetUserId() => _baseSso.GetUserId();

        public string SignUrlForBrowser(string rawUrl, bool isEncoded = false) => _baseSso.GetSignedUrl(rawUrl, isEncoded);

        public void RefreshToken() => _baseSso.RefreshToken(true);

        public bool SignIn() => _baseSsoUi.Login();

        protected internal void OnLoggedIn() => LoggedIn?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Raises the LoggingOut event. The observer calls this from its LoggedOut callback, not
        /// from its LoggingOut callback.
        /// </summary>
        protected internal void OnLoggedOut() => LoggingOut?.Invoke(this, EventArgs.Empty);
    }
}
