/*
 * Binds the command ID_COORDINATION_ISSUES to showing or hiding the Issues pane; the base
 * constructor hooks the command's CanExecute and Executed events, which call the two overrides
 * here.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Events;
using Autodesk.Revit.Issues.Management.UI;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Commands
{
    /// <summary>
    /// Binding for user toggling Issues pane visibility
    /// </summary>
    public class ToggleIssuesPaneCmdBinding : IssuesCmdBinding
    {
        /// <summary>
        /// The base constructor runs before this body, so the handlers are subscribed before the
        /// fields below are assigned.
        /// </summary>
        public ToggleIssuesPaneCmdBinding(
            IUIControlledApplication application,
            IIssuesPane issuesPane,
            ILogger<ToggleIssuesPaneCmdBinding> logger) : base(application, "ID_COORDINATION_ISSUES")
        {
            Check.IsNotNull(issuesPane, nameof(issuesPane));
            Check.IsNotNull(logger, nameof(logger));

            _issuesPane = issuesPane;
            _logger = logger;
        }

        /// <summary>
        /// Enabled only when the sender is a UI application with an active document; the checked
        /// state follows the pane's visibility, so the button shows as pressed while the pane is
        /// open.
        /// </summary>
        protected override void CanExecuteImpl(object sender, ICanExecuteEventArgs args)
        {
            bool canExecute = false;

            if (sender is IUIApplication uiApplication &&
                null != uiApplication.ActiveUIDocument)
            {
                canExecute = true;
            }

            args.CanExecute = canExecute;
            args.IsChecked = _issuesPane.IsShown();
        }

        /// <summary>
        /// Reads the current visibility and flips it; any exception is logged instead of reaching
        /// the host.
        /// </summary>
        protected override void ExecuteImpl(object sender, IExecutedEventArgs args)
        {
            try
            {
                bool isShown = _issuesPane.IsShown();

                if (isShown)
                {
                    _issuesPane.Hide();
                }
                else
                {
                    _issuesPane.Show();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to toggle Issues pane visibility");
            }
        }

        private readonly IIssuesPane _issuesPane;
        private readonly ILogger<ToggleIssuesPaneCmdBinding> _logger;
    }
}
