/*
 * Sets the kill-switch handler's private fields by reflection, as if its switch had already been
 * fetched, and then calls Execute. The test checks that the option is recorded and that the
 * buttons are hidden only when the switch is on. It also checks that a journal line naming the
 * scenario is written.
 */
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Xunit;

namespace ScenarioMicroApps.Tests
{
    public class KillSwitchTests
    {
        /// <summary>
        /// The handler as Handle fills it once the switch is fetched (Handle itself needs the
        /// desktop dispatcher, which is missing here).
        /// </summary>
        static Utilities.KillSwitchHideButtonsHandler Fetched(Application application, bool disabledInConfig, System.Action hideButtons)
        {
            var handler = new Utilities.KillSwitchHideButtonsHandler();
            // Fields are set by name, so renaming one makes GetField return null and this line
            // throws.
            foreach (var (name, value) in new (string, object)[] { ("App", application), ("Name", "Scenario"), ("ActionFunc", hideButtons), ("IsDisabledInConfig", disabledInConfig) })
                typeof(Utilities.KillSwitchHideButtonsHandler).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(handler, value);
            return handler;
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void ExecuteCachesTheSwitchAndHidesTheButtonsOnlyWhenItIsOn(bool disabledInConfig, int hidden)
        {
            var application = new Application();
            int hides = 0;

            // Execute receives null, so the handler works from the reflected fields alone.
            Fetched(application, disabledInConfig, () => hides++).Execute(null);

            Assert.Equal(hidden, hides);
            // The switch value is stored both as an option and where
            // IsFormaConnectedClientDisabled reads it for this application.
            Assert.Equal(disabledInConfig, FormaConnectedClientOptions.IsOptionSet("FCCTechPreviewKillSwitch"));
            Assert.Equal(disabledInConfig, Utilities.IsFormaConnectedClientDisabled(application));
            Assert.Contains(application.Journal, line => line.Contains("KillSwitchHideButtonsHandler:Executed: Scenario"));
        }
    }
}
