/*
 * Drives the generated UI add-in the way the host would: one static start-up, then each test
 * queues journal lines standing for the user's actions and raises the ManagedCall event with
 * dialog options, reading the add-in's answer from the event arguments.
 */
using AddInJournalEngine;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.DialogOptions;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Xunit;

namespace Autodesk.Revit.GeneratedUi.Tests
{
    public class ManagedCallTests
    {
        /// <summary>
        /// Initialized once for the class, so OnStartup runs a single time for all tests.
        /// </summary>
        private static readonly Autodesk.Revit.ApplicationServices.Application s_application = Start();

        /// <summary>The host's start-up of the add-in.</summary>
        private static Autodesk.Revit.ApplicationServices.Application Start()
        {
            var application = new Autodesk.Revit.ApplicationServices.Application();
            new UIApplication(application);
            // Start-up must succeed, or the type initializer fails.
            Assert.Equal(Result.Succeeded, new GeneratedUi.Application().OnStartup(new UIControlledApplication(application)));
            return application;
        }

        /// <summary>The host asks for a dialog; the user's actions are the journal lines queued.</summary>
        private static int Raise(object options, params string[] userActions)
        {
            // Clearing first keeps lines left by an earlier test from being replayed.
            GeneratedUIJournalManager.PendingLines.Clear();
            foreach (string line in userActions)
                GeneratedUIJournalManager.PendingLines.Enqueue(line);
            UIApplicationProxy session = UIApplicationProxy.ForApplication(s_application);
            var args = new ManagedCallEventArgsProxy { DialogOptions = options };
            session.RaiseEvent("ManagedCall", session, args);
            // Result is whatever the add-in wrote into the arguments.
            return args.Result;
        }

        [Fact]
        public void RenameDialogAnswersWithTrimmedNewName()
        {
            var options = new RenameDialogOptions("Level 1", "Level 1", 0, "Rename");

            int result = Raise(options,
                "GeneratedUI(Dialog_Revit_Rename).ChangeValue(Control_Revit_NewName,\" Level 2 \")",
                "GeneratedUI(Dialog_Revit_Rename).Execute(IDOK)");

            // 1, with the surrounding spaces removed from the name.
            Assert.Equal(1, result);
            Assert.Equal("Level 2", options.NewName);
        }

        [Fact]
        public void BlankNameKeepsDialogOpenUntilUserClosesIt()
        {
            var options = new RenameDialogOptions("Level 1", "Level 1", 0, "Rename");

            int result = Raise(options,
                "GeneratedUI(Dialog_Revit_Rename).ChangeValue(Control_Revit_NewName,\"   \")",
                "GeneratedUI(Dialog_Revit_Rename).Execute(IDOK)");

            // A name of only spaces is refused: the OK does not close the dialog, and with no
            // lines left the answer is 0.
            Assert.Equal(0, result);
        }

        [Fact]
        public void OptionsOfAnotherDialogAreLeftToTheHost()
        {
            // Options of a type the add-in does not handle get -1, leaving them to the host.
            Assert.Equal(-1, Raise(new DialogOptionsBase(null)));
        }
    }
}
