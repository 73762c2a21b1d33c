/*
 * Checks that AdvPaletteManager sends item commands back to the host proxy given to
 * SetPaletteManagerProxy. A proxy that also implements IAdvPaletteManagerProxy2 receives
 * IssueRevitCommand with the input-element count. A proxy with only the older interface receives
 * plain IssueCommand, and the count is dropped. IsVersionCompatible reports 1 for version 2 and 0
 * for version 1.
 */
using System.Collections.Generic;
using Advance.AdvPalette;
using Xunit;

public class CommandRelayTests
{
    /// <summary>The host's side of the palettes: records what comes back to it.</summary>
    private class RecordingProxy : IAdvPaletteManagerProxy
    {
        /// <summary>
        /// Each forwarded call is recorded as one string, in order, so the tests can compare the
        /// whole sequence.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public void IssueCommand(string command) { Calls.Add("IssueCommand " + command); }
        public IAdvPaletteManager GetPaletteManager() { return null; }
        public void IsCommandActive(out int nCommandActive) { nCommandActive = 0; }
    }

    private class RecordingProxy2 : RecordingProxy, IAdvPaletteManagerProxy2
    {
        public void IssueRevitCommand(string command, int nNoInputElem) { Calls.Add("IssueRevitCommand " + command + " " + nNoInputElem); }
    }

    [Fact]
    public void ItemCommandsGoBackToTheHostProxy()
    {
        var host = new RecordingProxy2();
        var manager = new AdvPaletteManager();
        // Asking about version 2 sets compatible to 1, checked after the commands run.
        manager.IsVersionCompatible(2, out int compatible);
        manager.SetPaletteManagerProxy(host);

        manager.IssueCommand("_AstM4CommStructAsFrame");
        manager.IssueRevitCommand("_AstM4Beam", 2);

        Assert.Equal(1, compatible);
        Assert.Equal(new[] { "IssueCommand _AstM4CommStructAsFrame", "IssueRevitCommand _AstM4Beam 2" }, host.Calls);
    }

    [Fact]
    public void OlderProxyGetsPlainCommandWithoutInputCount()
    {
        var host = new RecordingProxy();
        var manager = new AdvPaletteManager();
        manager.SetPaletteManagerProxy(host);

        // This proxy has no IssueRevitCommand, so the manager falls back to IssueCommand and the 2
        // is lost.
        manager.IssueRevitCommand("_AstM4Beam", 2);

        Assert.Equal(new[] { "IssueCommand _AstM4Beam" }, host.Calls);
    }

    [Fact]
    public void OtherHostVersionIsNotCompatible()
    {
        new AdvPaletteManager().IsVersionCompatible(1, out int compatible);
        Assert.Equal(0, compatible);
    }
}
