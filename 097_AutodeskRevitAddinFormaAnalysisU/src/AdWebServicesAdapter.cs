using System;
using Autodesk.Revit.SSONET;
using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    /// <summary>
    /// Wraps an Autodesk.FCC.Abstractions.IAdWebServicesObserver so that it can be registered
    /// where an Autodesk.Revit.SSONET.IAdWebServicesObserver is expected. Every call is forwarded
    /// to the wrapped observer.
    /// </summary>
    class AdWebServicesObserverShim : Autodesk.Revit.SSONET.IAdWebServicesObserver
    {
        private readonly Autodesk.FCC.Abstractions.IAdWebServicesObserver _inner;

        /// <summary>
        /// The inner observer is stored as given; calls forward to it without a null check.
        /// </summary>
        internal AdWebServicesObserverShim(Autodesk.FCC.Abstractions.IAdWebServicesObserver inner)
        {
            _inner = inner;
        }

        /// <summary>
        /// Reports the wrapped observer's id so both sides identify the same observer.
        /// </summary>
        public Guid GetId() => _inner.GetId();

        public void LoggedIn() => _inner.LoggedIn();

        public void LoggingOut() => _inner.LoggingOut();

        public void LoggedOut() => _inner.LoggedOut();

        public void ServerChanged() => _inner.ServerChanged();

        public void TokenRefreshed() => _inner.TokenRefreshed();

        public void AccountCreated() => _inner.AccountCreated();

        /// <summary>
        /// The wrapped observer's answer is returned unchanged, so it decides whether logout
        /// proceeds.
        /// </summary>
        public bool AboutToLogout() => _inner.AboutToLogout();
    }

    /// <summary>
    /// Exposes <see cref="AdWebServicesBase.GetInstance"/> through the
    /// Autodesk.FCC.Abstractions.IAdWebServices contract, translating observer registrations through
    /// <see cref="AdWebServicesObserverShim"/>.
    /// </summary>
    class FormaAdWebServicesAdapter : IAdWebServices
    {
        public bool IsLoggedIn()
        {
            // Queries the shared sign-in instance on each call and keeps no cached state.
            return AdWebServicesBase.GetInstance().IsLoggedIn();
        }

        public void AddObserver(Autodesk.FCC.Abstractions.IAdWebServicesObserver observer)
        {
            // AdWebServicesBase expects Autodesk.Revit.SSONET.IAdWebServicesObserver; wrap the incoming
            // Autodesk.FCC observer so the observer registration flows through the proper type.
            AdWebServicesBase.GetInstance().AddObserver(new AdWebServicesObserverShim(observer));
        }
    }
}
