/*
 * Each test creates or removes the placeholder executable at AppPath before calling OnStartup, so
 * start-up either finds the design-study app or does not. PlayerServer.Stored is static state
 * shared by both tests. It is expected to be set, owned by Revit, after start-up with the app
 * present, and null after shutdown or when the app is absent.
 */
using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using DynamoPlayer;
using GenerativeDesignForRevit;
using Xunit;

namespace GenerativeDesignForRevit.Tests
{
    /// <summary>Start-up binds the two design-study commands and starts the player server only when the design-study app is installed.</summary>
    public class GenerativeDesignForRevitApplicationTests
    {
        private static readonly string AppPath = Path.Combine(AppContext.BaseDirectory, "AddIns", "GenerativeDesign", "GenerativeDesign.exe");

        [Fact]
        public void WithTheAppInstalledBothCommandsAreBoundAndTheServerRuns()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(AppPath));
            // An empty file is enough here; the test only needs it to exist.
            File.WriteAllText(AppPath, "");
            var uiApp = new UIControlledApplication(new Application());
            var addIn = new GenerativeDesignForRevitApplication();
            try
            {
                Assert.Equal(Result.Succeeded, addIn.OnStartup(uiApp));

                Assert.True(RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_EXPLORE_OUTCOMES").HasBinding);
                Assert.True(RevitCommandId.LookupCommandId("ID_GENERATIVE_DESIGN_CREATE_STUDY").HasBinding);
                Assert.NotNull(PlayerServer.Stored);
                Assert.Equal(PlayerServer.Owner.Revit, PlayerServer.Stored.StartedBy);
            }
            finally
            {
                Assert.Equal(Result.Succeeded, addIn.OnShutdown(uiApp));
                File.Delete(AppPath);
            }
            // Checked after the finally block: shutdown is expected to have cleared the stored
            // server.
            Assert.Null(PlayerServer.Stored);
        }

        [Fact]
        public void WithoutTheAppStartUpSucceedsWithNoServerAndShutDownStillWorks()
        {
            // Removes any file left by the other test so start-up finds no app.
            if (File.Exists(AppPath)) File.Delete(AppPath);
            var uiApp = new UIControlledApplication(new Application());
            var addIn = new GenerativeDesignForRevitApplication();

            Assert.Equal(Result.Succeeded, addIn.OnStartup(uiApp));
            Assert.Null(PlayerServer.Stored);
            Assert.Equal(Result.Succeeded, addIn.OnShutdown(uiApp));
        }
    }
}
