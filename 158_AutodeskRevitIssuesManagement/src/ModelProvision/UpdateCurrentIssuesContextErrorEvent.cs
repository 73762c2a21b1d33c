/*
 * Revit queue event that records a failed model-info load as the current issues context.
 * ViewActivatedSequencer queues it with the document hash, view unique id and exception when
 * loading or applying that view's info throws.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using System;
using System.Threading;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public sealed class UpdateCurrentIssuesContextErrorEvent
        : IRevitEventWithArg<(int, string, Exception)>
    {
        private readonly IDocumentViewContextValidator _validator;
        private readonly IApplicationState _applicationState;

        public UpdateCurrentIssuesContextErrorEvent(IDocumentViewContextValidator validator, IApplicationState applicationState)
        {
            _validator = Ensure.IsNotNull(validator, nameof(validator));
            _applicationState = Ensure.IsNotNull(applicationState, nameof(applicationState));
        }

        public void Execute((int, string, Exception) arg, CancellationToken ct)
        {
            (int documentHash, string viewUniqueId, Exception error) = arg;
            // If the validator reports the document and view pair as no longer valid, the error is
            // dropped so that it does not replace the current context.
            if (!_validator.IsStillValid(documentHash, viewUniqueId))
                return;

            _applicationState.SetCurrentContext(IssuesContext.CreateError(error, documentHash), viewUniqueId);
        }
    }
}
