/*
 * Tests the geolocation UI add-in. Start-up must bind the draft command and register a
 * GeolocationUIProvider as the extended-API service, which is read after Initialize. The command's
 * can-execute handler is taken from the session and invoked with reflection-built args. The second
 * test sets a static ini override for the draft URL and restores it in finally, then checks the
 * address the URI builder produces from it.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Geolocation;
using Xunit;

// The add-in binds the host's draft-geolocation command and offers its geolocation UI to other add-ins through the
// extended API. What the command opens (the web-map dialog) is a desktop window, which does not load here.
public class GeolocationUITests
{
    private const string Command = "ID_CREATE_DRAFT_GEOLOCATION";

    [Fact]
    public void StartUpBindsTheDraftCommandAndOffersTheProvider()
    {
        var application = new Application();
        Assert.Equal(Result.Succeeded, new GeolocationUIApplication().OnStartup(new UIControlledApplication(application)));
        application.Initialize();

        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        Assert.Contains(Command, session.BoundCommands);
        Assert.IsType<GeolocationUIProvider>(application.GetInternalExtendedApiService<IGeolocationUIProvider>());
        // A freshly built provider reports no valid login here.
        Assert.False(new GeolocationUIProvider().isLoginValid());

        // The handler registered under kind 2 is the one cast and invoked as the can-execute
        // handler.
        var canExecute = (EventHandler<CanExecuteEventArgs>)session.GetCommandHandlers(Command, 2).Single();
        bool CanExecute(Document document)
        {
            var args = (CanExecuteEventArgs)Activator.CreateInstance(typeof(CanExecuteEventArgs), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { new CanExecuteEventArgsProxy { ActiveDocument = document } }, null);
            // The sender is null here, so only the active document decides the result.
            canExecute(null, args);
            return args.CanExecute;
        }

        // Any active document enables the command; none disables it.
        Assert.True(CanExecute(new Document(application)));
        Assert.False(CanExecute(null));
    }

    [Fact]
    public async System.Threading.Tasks.Task AnIniEndpointOnAKnownHostSetsThePagesEnvironment()
    {
        // IniSettings is static and keyed by section and key, so the override is removed in
        // finally to keep later tests on the default.
        Application.IniSettings[("Geolocation", "DraftGeolocationUrl")] = "https://stg.mapservice.example/draft";
        try
        {
            string address = await new DraftGeolocationUriBuilder().GetAddressAsync(new Application());

            var uri = new Uri(address);
            Assert.Equal(("stg.mapservice.example", "/draft"), (uri.Host, uri.AbsolutePath));
            // A host beginning with stg sets oui_env=stg; host and path are kept and the feature
            // parameter is added.
            Assert.Contains("oui_env=stg", address);
            Assert.Contains("feature=draft-geolocation", address);
        }
        finally
        {
            Application.IniSettings.Remove(("Geolocation", "DraftGeolocationUrl"));
        }
    }
}
