/*
 * Checks the sign-in client's status codes in three cases. After Init, the SDK reports itself
 * initialized but with no user logged in, and both the token and the user info come back as empty
 * strings with a zero expiry. SetProductConfig called before Init is refused with the
 * not-initialized code. ThrowIfNotSuccess lets only the success code through.
 */
using Autodesk.IDSDK;
using Xunit;

namespace IdSdk.Tests
{
    // One class: the native stand-in keeps process-wide state, so these run one after another.
    public class SignInTests
    {
        [Fact]
        public void CallersRunAndAreToldNobodyIsSignedIn()
        {
            Assert.Equal(idsdk_status_code.IDSDK_E_SUCCESS, Client.Init());
            // DeInit sits in finally so a failed assertion still leaves the client uninitialized,
            // which ProductConfigIsRefusedBeforeInit expects.
            try
            {
                Assert.True(Client.IsInitialized());
                Assert.False(Client.IsLoggedIn());
                Assert.Equal(idsdk_status_code.IDSDK_E_USER_NOT_LOGGED_IN, Client.GetToken(out var token));
                // When nobody is logged in, the token is an empty string, not null.
                Assert.Equal("", token);
                Assert.Equal(idsdk_status_code.IDSDK_E_USER_NOT_LOGGED_IN,
                    Client.GetUserInfo(out var loggedIn, out var userId, out _, out _, out _, out _, out _, out var expire));
                Assert.False(loggedIn);
                Assert.Equal("", userId);
                Assert.Equal(0u, expire);
            }
            finally
            {
                Client.DeInit();
            }
        }

        [Fact]
        public void ProductConfigIsRefusedBeforeInit()
        {
            Assert.Equal(idsdk_status_code.IDSDK_E_SDK_NOT_INITIALIZED,
                Client.SetProductConfig("client", "scope", "line", "release", "build", idsdk_server.IDSDK_PRODUCTION_SERVER));
        }

        [Fact]
        public void OnlySuccessPassesThrowIfNotSuccessNotEvenInProgress()
        {
            Client.ThrowIfNotSuccess(idsdk_status_code.IDSDK_E_SUCCESS);
            // A token request still in progress counts as a failure, and the thrown exception
            // carries that exact code in StatusCode.
            var e = Assert.Throws<IdSdkException>(() => Client.ThrowIfNotSuccess(idsdk_status_code.IDSDK_E_TOKEN_REQUEST_IN_PROGRESS));
            Assert.Equal(idsdk_status_code.IDSDK_E_TOKEN_REQUEST_IN_PROGRESS, e.StatusCode);
        }
    }
}
