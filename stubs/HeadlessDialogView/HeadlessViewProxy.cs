// Stands in for the generated dialogs' WPF window host: a dialog shown headless, which the pending journal lines drive as the user would.
using System;
using AddInJournalEngine;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace HeadlessDialogView
{
    internal class HeadlessViewProxy : IViewProxy
    {
        private IDialog m_open;

        public object WindowInstance { get; set; }

        /// <summary>
        /// Shows the dialog: raises its window events, replays the pending journal lines until the dialog closes,
        /// and closes it as the user's window close when they run out. An accepted dialog gives its result, a
        /// window closed by the user 0, a dialog open already -1.
        /// </summary>
        public int DoModal(IDialog dialog, nint ownerHWnd)
        {
            if (m_open != null)
                return -1;
            Show(dialog);
            bool accepted = m_open == null && ((IDialogUiAccessor)dialog).IsSkipRecordingWindowClosed;
            if (m_open != null)
                CloseByUser(dialog);
            return accepted ? ((IDialogUiAccessor)dialog).Result : 0;
        }

        public void DoModeless(IDialog dialog, nint ownerHWnd)
        {
            if (m_open == null)
                Show(dialog);
        }

        public void DoFlyBar(IDialog dialog, nint ownerHWnd) => DoModeless(dialog, ownerHWnd);

        public void CloseView()
        {
            if (m_open is IDialogUiAccessor accessor)
            {
                m_open = null;
                accessor.RaiseClosed(this, EventArgs.Empty);
            }
        }

        public bool SetFocus(string Id) => m_open?.FindAutomationItem(Id) != null;

        private void Show(IDialog dialog)
        {
            m_open = dialog;
            var accessor = (IDialogUiAccessor)dialog;
            accessor.RaiseInitialized(this, EventArgs.Empty);
            accessor.RaiseLoaded(this, EventArgs.Empty);
            accessor.RaiseContentRendered(this, EventArgs.Empty);
            while (m_open != null && GeneratedUIJournalManager.PendingLines.TryDequeue(out string line))
                GeneratedUIJournalManager.PlayEvent?.Invoke(line);
        }

        /// <summary>The user closes the window: played as the journal's window close, which also ends the dialog's automation.</summary>
        private void CloseByUser(IDialog dialog)
        {
            if (GeneratedUIJournalManager.PlayEvent != null)
                GeneratedUIJournalManager.PlayEvent($"GeneratedUI({dialog.Id}).CloseWindow()");
            CloseView();
        }
    }
}
