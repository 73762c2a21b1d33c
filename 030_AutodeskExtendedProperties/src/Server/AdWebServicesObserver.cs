/*
 * Handles sign-in service events by rebuilding the shared HTTP clients' base address when the
 * server changes; login, logout and token refresh events do nothing.
 */
using System;
using Autodesk.Revit.SSONET;

namespace Autodesk.ExtendedProperties.Server
{
  internal sealed class AdWebServicesObserver : IAdWebServicesObserver
  {
    Guid IAdWebServicesObserver.GetId()
    {
      return Guid.Parse("16973C79-97EA-477B-9464-E64E356BEC99");
    }

    void IAdWebServicesObserver.LoggedIn()
    {
    }

    void IAdWebServicesObserver.LoggedOut()
    {
    }

    void IAdWebServicesObserver.ServerChanged()
    {
      HttpClientSingleton.ReinitializeBaseAddressHelper();
    }

    void IAdWebServicesObserver.TokenRefreshed()
    {
    }
  }
}
