/*
 * Checks that AssertHandler sends a steel-engine assertion to the host's debug infos only while
 * the settings manager's EnableErrorMessages flag is on. Being in the "steel model" collection
 * keeps it from running in parallel with other tests that use the same singletons. The finally
 * block puts the flag back to false.
 */
using System.Linq;
using Autodesk.AdvanceSteel.DevUtilities;
using Autodesk.Revit.ApplicationServices;
using Autodesk.SteelConnectionsDB;
using Xunit;

[Collection("steel model")]
public class AssertHandlerTests
{
    [Fact]
    public void SteelEngineAssertionsReachTheDebugLogOnlyWhenErrorMessagesAreOn()
    {
        IAssertHnd handler = new AssertHandler();
        try
        {
            SteelDwgSettingsManager.Instance.EnableErrorMessages = false;
            handler.Assert("bad joint input", "joint.cpp", 12);
            Assert.DoesNotContain(Application.DebugInfos, m => m.Contains("bad joint input"));

            SteelDwgSettingsManager.Instance.EnableErrorMessages = true;
            handler.Assert("bad joint input", "joint.cpp", 12);
            // The logged line has the form "SteelConnectionsCore: <message> on Actual line:
            // <line>", and the file name passed in does not appear in it.
            Assert.Contains("SteelConnectionsCore: bad joint input on Actual line: 12", Application.DebugInfos);
        }
        finally
        {
            SteelDwgSettingsManager.Instance.EnableErrorMessages = false;
        }
    }
}
