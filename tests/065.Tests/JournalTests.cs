/*
 * Records and replays generated-UI dialog events through the journal. The constructor builds a
 * dialog holding a text input and an OK command, with a unique id per test so journal entries
 * never match another test's dialog. Showing the dialog subscribes it for replay. PlayEvent parses
 * an entry, finds the dialog and item by id, then changes the value or runs the command.
 */
using System;
using System.Linq;
using AddInJournalClient;
using AddInJournalEngine;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Xunit;

namespace Autodesk.Revit.GeneratedUi.Framework.Tests
{
    public class JournalTests
    {
        private readonly TextInput m_name = new TextInput { Id = "Name" };
        private readonly SimpleCommand m_ok = new SimpleCommand { Id = "IDOK", Caption = "OK" };
        private readonly Dialog m_dialog;

        public JournalTests()
        {
            RevitAutomationClient.Init();
            var stack = new Stack();
            stack.AddItem(m_name);
            stack.AddItem(m_ok);
            m_dialog = new Dialog { Id = "Dlg_" + Guid.NewGuid().ToString("N") };
            m_dialog.Content = stack;
            // No view can be generated here; showing the dialog still subscribes it for recording and replay.
            Assert.Equal(-1, m_dialog.DoModal(0));
        }

        [Fact]
        public void RecordedValueChangePlaysBack()
        {
            // The text holds a comma, parentheses and quotes, so the recorded entry must quote it
            // for replay to split it correctly.
            const string text = "Level 1.a, (b) \"c\"";
            ((IItemWithValue)m_name).ValueForUiAsString = text;
            string record = JournalWriter.Entries.Last();
            Assert.StartsWith($"GeneratedUI({m_dialog.Id}).ChangeValue(Name,", record);
            // The value is cleared so that only the replay can bring the text back.
            m_name.Value = "";

            GeneratedUIJournalManager.PlayEvent(record);

            Assert.Equal(text, m_name.Value);
        }

        [Fact]
        public void PlayedCommandExecutesAndCloseWindowUnsubscribes()
        {
            int executed = 0;
            m_ok.Execute += (_, _) => executed++;

            GeneratedUIJournalManager.PlayEvent($"GeneratedUI({m_dialog.Id}).Execute(IDOK)");
            // CloseWindow unsubscribes the dialog, so the replay that follows no longer finds it
            // and throws.
            GeneratedUIJournalManager.PlayEvent($"GeneratedUI({m_dialog.Id}).CloseWindow()");

            Assert.Equal(1, executed);
            Assert.Throws<ArgumentNullException>(() => GeneratedUIJournalManager.PlayEvent($"GeneratedUI({m_dialog.Id}).Execute(IDOK)"));
        }

        [Fact]
        public void UnknownItemOrUnparsableValueFails()
        {
            Assert.Throws<ArgumentNullException>(() => GeneratedUIJournalManager.PlayEvent($"GeneratedUI({m_dialog.Id}).ChangeValue(Missing,\"x\")"));
            var count = new NumericInput<int> { Id = "Count" };
            ((Stack)m_dialog.Content).AddItem(count);
            // Count was added after the dialog was shown and is still found. The failure is the
            // parse of "many", not a missing item.
            Assert.Throws<InvalidOperationException>(() => GeneratedUIJournalManager.PlayEvent($"GeneratedUI({m_dialog.Id}).ChangeValue(Count,\"many\")"));
        }
    }
}
