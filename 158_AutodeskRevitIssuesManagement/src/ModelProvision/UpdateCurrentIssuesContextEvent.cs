/*
 * Revit queue event that installs a ready issues context built from the loaded IssueModelProps.
 * ViewActivatedSequencer awaits it right after fetching the document's info, passing the document
 * hash and view unique id along with the props.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using System.Threading;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public sealed class UpdateCurrentIssuesContextEvent : IRevitEventWithArg<(int, string, IssueModelProps)>
    {
        private readonly IDocumentViewContextValidator _validator;
        private readonly IApplicationState _applicationState;

        public UpdateCurrentIssuesContextEvent(IDocumentViewContextValidator validator, IApplicationState applicationState)
        {
            _validator = Ensure.IsNotNull(validator, nameof(validator));
            _applicationState = Ensure.IsNotNull(applicationState, nameof(applicationState));
        }

        public void Execute((int, string, IssueModelProps) arg, CancellationToken ct)
        {
            (int documentHash, string viewUniqueId, IssueModelProps issueModelProps) = arg;
            if (!_validator.IsStillValid(documentHash, viewUniqueId))
                return;

            // Reached only when the validator still accepts the pair. The view id is stored
            // alongside the context, and ViewActivatedSequencer compares it later before updating
            // the create-issue status.
            _applicationState.SetCurrentContext(IssuesContext.CreateReady(issueModelProps, documentHash), viewUniqueId);
        }
    }
}
