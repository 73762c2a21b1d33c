/*
 * Tests the loads add-in: start-up must succeed and register the host's loads command on the
 * session, and canExecuteLoadsCalcCmd must decide enablement from the sender, the active document
 * and whether a transaction is open. Each test builds its own Application, so no session state
 * crosses tests.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.HCLoadsAnalysis;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Xunit;

// The add-in's start-up and the rule that enables its loads command. What the command runs (the energy model dialogs
// and the loads dialog) lives in a desktop window class, which does not load here.
public class LoadsAnalysisAppTests
{
    private const string Command = "ID_HEATING_AND_COOLING_LOADS_ANALYSIS";

    [Fact]
    public void StartUpBindsTheHostsLoadsCommand()
    {
        var application = new Application();

        Assert.Equal(Result.Succeeded, new App().OnStartup(new UIControlledApplication(application)));

        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        Assert.Contains(Command, session.BoundCommands);
        // Exactly one handler is registered under each of the two handler kinds queried.
        Assert.Single(session.GetCommandHandlers(Command, 1));
        Assert.Single(session.GetCommandHandlers(Command, 2));
    }

    /// <summary>
    /// Rows in order: nothing supplied, an application without a document, a document with no
    /// transaction (the only enabled row), and a document inside an open transaction.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, false)]
    [InlineData(true, false, false, false)]
    [InlineData(true, true, false, true)]
    [InlineData(true, true, true, false)]
    public void TheCommandNeedsAnActiveDocumentOutsideATransaction(bool fromApplication, bool withDocument, bool inTransaction, bool enabled)
    {
        var application = new Application();
        var uiApplication = new UIApplication(application);
        Document document = null;
        if (withDocument)
        {
            // The document is a temporary JSON model with an empty element list, opened and made
            // active.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, @"{""elements"": []}");
            document = uiApplication.OpenAndActivateDocument(path).Document;
        }
        // A null in a using declaration is allowed, so only the transaction row creates and starts
        // one.
        using var transaction = inTransaction ? new Transaction(document, "Edit") : null;
        transaction?.Start();
        // The args have no public constructor, so reflection builds them around a proxy.
        // CanExecute is preset to the opposite of the expected result, so the assertion only
        // passes if the handler wrote it.
        var args = (CanExecuteEventArgs)Activator.CreateInstance(typeof(CanExecuteEventArgs), BindingFlags.NonPublic | BindingFlags.Instance,
            null, new object[] { new CanExecuteEventArgsProxy { ActiveDocument = document, CanExecute = !enabled } }, null);

        new App().canExecuteLoadsCalcCmd(fromApplication ? uiApplication : null, args);

        Assert.Equal(enabled, args.CanExecute);
    }
}
