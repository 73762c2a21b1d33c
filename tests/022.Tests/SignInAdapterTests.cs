/*
 * Resolves the sign-in adapters from a service collection and drives the host's process-wide
 * sign-in session directly. The tests check that the adapters read the session's token and user
 * id, relay its events to a registered observer in order, and leave an earlier UI registration in
 * place. The first test signs out in a finally block, so later tests start with nobody signed in.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.SSONETUI.Wrappers;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

// The sign-in adapters as an add-in resolves them, over the host's sign-in session (nobody signed in unless the test signs in).
public class SignInAdapterTests
{
    /// <summary>
    /// Records notification names in arrival order. AboutToLogout returns true and is not recorded,
    /// so it never appears in the expected call list.
    /// </summary>
    private sealed class Observer : IAdWebServicesObserver
    {
        public readonly List<string> Calls = new List<string>();
        public Guid GetId() => Guid.Empty;
        public void LoggedIn() => Calls.Add("LoggedIn");
        public void LoggedOut() => Calls.Add("LoggedOut");
        public void AccountCreated() => Calls.Add("AccountCreated");
        public void TokenRefreshed() => Calls.Add("TokenRefreshed");
        public void ServerChanged() => Calls.Add("ServerChanged");
        public bool AboutToLogout() => true;
        public void LoggingOut() => Calls.Add("LoggingOut");
    }

    /// <summary>
    /// A UI whose Login always fails; it is used only to check which instance gets resolved.
    /// </summary>
    private sealed class NobodyAtTheScreen : IAdWebServicesBaseUI
    {
        public bool Login() => false;
    }

    [Fact]
    public void Adapters_ReachTheSessionAndPassItsCallbacksOn()
    {
        IServiceProvider services = new ServiceCollection().AddSSONETUIAdapters().BuildServiceProvider();
        var sso = services.GetRequiredService<IAdWebServicesBase>();
        var observer = new Observer();
        sso.AddObserver(observer);

        // Before anyone signs in, the token is empty and the UI Login returns false.
        Assert.Equal("", sso.GetOAuth2AccessToken());
        Assert.False(services.GetRequiredService<IAdWebServicesBaseUI>().Login());

        Autodesk.Revit.AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromMinutes(5));
        try
        {
            // The token is captured before RefreshToken so the next asserts can show that the
            // refresh replaced it.
            string token = sso.GetOAuth2AccessToken();
            sso.RefreshToken(true);

            Assert.NotEqual("", token);
            Assert.NotEqual(token, sso.GetOAuth2AccessToken());
            Assert.Equal("tester", sso.GetUserId());
            Assert.True(services.GetRequiredService<IAdWebServicesBaseUI>().Login());
        }
        finally
        {
            Autodesk.Revit.AdWebServicesBase.GetInstance().SignOut();
        }
        // Sign-in, refresh and sign-out produce these four entries, with LoggingOut raised before
        // LoggedOut. AccountCreated and ServerChanged are not raised in this flow.
        Assert.Equal(new[] { "LoggedIn", "TokenRefreshed", "LoggingOut", "LoggedOut" }, observer.Calls);
    }

    [Fact]
    public void AddSSONETUIAdapters_KeepsARegistrationMadeFirst()
    {
        var mine = new NobodyAtTheScreen();
        // The custom UI is registered before the adapters. Resolution returns the last
        // registration of a service, so the assert holds only if the adapters skip a service that
        // is already registered.
        IServiceProvider services = new ServiceCollection().AddSingleton<IAdWebServicesBaseUI>(mine).AddSSONETUIAdapters().BuildServiceProvider();

        Assert.Same(mine, services.GetRequiredService<IAdWebServicesBaseUI>());
    }
}
