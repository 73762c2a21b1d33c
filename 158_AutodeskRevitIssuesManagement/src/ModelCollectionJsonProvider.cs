using System.Collections.ObjectModel;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Localization;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Issues.Management;

// Extract all model cache info into JSON and return to the javascript web page.

public class ModelCollectionJsonProvider : IModelCollectionJsonProvider
{
    private readonly IModelCollectionProvider _modelCollectionProvider;
    private readonly IApplicationState _state;
    private readonly IModelErrorsFactory _modelErrorsFactory;

    public ModelCollectionJsonProvider(IModelCollectionProvider modelCollectionProvider,
        IApplicationState state,
        IModelErrorsFactory modelErrorsFactory)
    {
        _modelCollectionProvider = modelCollectionProvider;
        _state = state;
        _modelErrorsFactory = modelErrorsFactory;
    }

    /// <summary>
    /// Errors are returned inside the JSON rather than thrown, so the page always gets a
    /// ModelCollection to render.
    /// </summary>
    public async Task<string> GetModelCollectionJson(CancellationToken cancellationToken)
    {
        var issuesContext = _state.CurrentIssuesContext;
        if (issuesContext is null) //The UI shows error if no model selection (no selected models).
        {
            // Uses the generic localized message because there is no context error to translate.
            var noSelectionResult = new ModelCollection { Error = new ModelError(AddinResources.ErrorUniversal) };
            return noSelectionResult.ToJson();
        }

        // Checked before loading the selected models, so a failed context never reaches the model
        // provider.
        if (issuesContext.HasError) //Error may have been not due to model entities, but server or internet
        {
            // Error is expected to be set whenever HasError is true; the factory maps it to the
            // page's error shape.
            var errorResult = new ModelCollection { Error = _modelErrorsFactory.CreateError(issuesContext.Error!) };
            return errorResult.ToJson();
        }

        var selectedModels =
            (await _state.GetSelectedModels(cancellationToken).ConfigureAwait(false)).ToList();
        // Wraps the materialized list so the provider receives a read-only view of the selection.
        var cloudModels = new ReadOnlyCollection<RelatedModelProps>(selectedModels);

        return _modelCollectionProvider.GetModelCollectionJson(cloudModels);
    }
}
