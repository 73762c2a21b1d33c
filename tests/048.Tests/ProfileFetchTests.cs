/*
 * Starts the host with the cloud configuration add-in and the add-in under test, and points the
 * service configuration at a local test server. The tests then check that the profile fetch posts
 * to the profile origin named in that configuration. The fetch reports either the parsed
 * last-modified times or an error, and writes both outcomes to the journal.
 */
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.UI;
using VendorClients.Tests;
using Xunit;

namespace CommonAdditionalUI.Tests
{
    public class ProfileFetchTests : System.IDisposable
    {
        private readonly TestServer m_server = new TestServer();
        private readonly Application m_application;
        private readonly App m_app = new App();

        /// <summary>The host's start-up with the cloud configuration add-in, its configuration served on 127.0.0.1.</summary>
        public ProfileFetchTests()
        {
            // The first answer is the service configuration, whose ProfileOrigin sends profile
            // requests back to this same server.
            m_server.Answer(200, $"{{\"Revit\":{{\"ProfileOrigin\":\"http://127.0.0.1:{m_server.Port}/unifieduserprofile\"}}}}");
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Remove comes first because adding a key that already exists would join the new
            // address to the old one.
            config.AppSettings.Settings.Remove("ServiceConfigEndpoint");
            config.AppSettings.Settings.Add("ServiceConfigEndpoint", $"http://127.0.0.1:{m_server.Port}/config.json");
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, ConfigurationManager would keep serving the cached appSettings
            // instead of the saved endpoint.
            ConfigurationManager.RefreshSection("appSettings");
            m_application = new Application();
            new UIApplication(m_application);
            new CloudConfigurationApplication().OnStartup(new ControlledApplication(m_application));
            Assert.Equal(Result.Succeeded, m_app.OnStartup(new UIControlledApplication(m_application)));
            // Initialize runs only after both add-ins have started.
            m_application.Initialize();
        }

        /// <summary>The host's shut-down: the add-in stops and its command binding goes.</summary>
        public void Dispose()
        {
            m_app.OnShutdown(new UIControlledApplication(m_application));
            new UIApplication(m_application).RemoveAddInCommandBinding(RevitCommandId.LookupCommandId("ID_DEBUG_DISPLAY_PROFILE_DIALOG"));
            m_server.Dispose();
        }

        [Fact]
        public async Task ProfileIsFetchedFromTheConfiguredOrigin()
        {
            m_server.Answer(200, "{\"data\":{\"userProfile\":{\"userId\":null,\"personalInfo\":{\"professionalInfo\":{\"additionalProfessionalInfo\":" +
                               "{\"roleId\":\"7\",\"roleLastModified\":\"2025-03-01T10:00:00Z\",\"industryLastModified\":\"2024-11-05T08:30:00Z\"}}}}}}");

            App.LastModifiedResult result = await App.GetLastModifiedDateStrFromServerAsync();

            Assert.True(result.IsSuccess);
            // The Z-suffixed strings come back with their clock fields unchanged, which is what
            // the DateTime equality below compares.
            App.ConvertLastModifiedDateTimeFromStr(result.IndustryLastModifiedStr, result.RoleLastModifiedStr, out System.DateTime industry, out System.DateTime role);
            Assert.Equal(new System.DateTime(2024, 11, 5, 8, 30, 0), industry);
            Assert.Equal(new System.DateTime(2025, 3, 1, 10, 0, 0), role);
            TestServer.Request request = m_server.Requests.Last();
            Assert.Equal("POST", request.Method);
            // The path matches the ProfileOrigin from the configuration, showing the fetch took
            // its address from there.
            Assert.Equal("/unifieduserprofile", request.Url);
            Assert.Contains("GetUserProfile", request.Body);
            Assert.Contains(m_application.Journal, line => line == "UserProfile:");
        }

        [Fact]
        public async Task ServerErrorIsNoSuccessAndIsJournaled()
        {
            m_server.Answer(401, "{\"error\":\"unauthorized\"}");

            App.LastModifiedResult result = await App.GetLastModifiedDateStrFromServerAsync();

            Assert.False(result.IsSuccess);
            // The 401 surfaces under its status name, Unauthorized, both in the message and as a
            // journal line.
            Assert.StartsWith("Error: Unauthorized", result.ErrorMessage);
            Assert.Contains(m_application.Journal, line => line == "Error: Unauthorized");
        }
    }
}
