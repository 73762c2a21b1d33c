/*
 * Callbacks an observer receives for sign-in, sign-out, server, token and account events after
 * registering through IAdWebServices.AddObserver.
 */
using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Interface of the observers for AdWebServices events.
    /// </summary>
    public interface IAdWebServicesObserver
    {
        Guid GetId();

        public abstract void LoggedIn();

        public abstract void LoggingOut();

        public abstract void LoggedOut();

        public abstract void ServerChanged();

        public abstract void TokenRefreshed();

        public abstract void AccountCreated();

        /// <summary>
        /// Unlike the other callbacks, this one returns a bool to its caller.
        /// </summary>
        public abstract bool AboutToLogout();
    }
}
