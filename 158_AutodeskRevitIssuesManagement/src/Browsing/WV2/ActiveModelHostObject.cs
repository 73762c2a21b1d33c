/*
 * Exposes the active model to the hosted web page as a COM-visible object whose members all return
 * JSON strings or forward values. Model, filter, analytics and selected-model data come from the
 * shared implementation, the available model list comes from the model collection provider, and
 * associated models come from the associated-models implementation. Async members await these
 * sources and serialize the result before handing it to script.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides functionality related to the active model.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class ActiveModelHostObject : IActiveModelHostObject
{
    #region State

    /// <summary>
    /// Source of the active model JSON, issue filters, analytics info and selected models.
    /// </summary>
    private readonly ISharedHostObjectImpl _sharedImpl;
    private readonly IAssociatedModelsHostObjectImpl _associatedModelsImpl;
    private readonly IModelCollectionJsonProvider _modelCollectionJsonProvider;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveModelHostObject"/> class.
    /// </summary>
    /// <param name="impl">Shared implementation of host object static methods.</param>
    /// <param name="associatedModelsImpl">Provides access to the associated models.</param>
    /// <param name="modelCollectionJsonProvider">Provides JSON for the simple model collection (available models).</param>
    public ActiveModelHostObject(ISharedHostObjectImpl impl, IAssociatedModelsHostObjectImpl associatedModelsImpl, IModelCollectionJsonProvider modelCollectionJsonProvider)
    {
        Check.IsNotNull(impl, nameof(impl));
        Check.IsNotNull(associatedModelsImpl, nameof(associatedModelsImpl));
        Check.IsNotNull(modelCollectionJsonProvider, nameof(modelCollectionJsonProvider));

        _sharedImpl = impl;
        _associatedModelsImpl = associatedModelsImpl;
        _modelCollectionJsonProvider = modelCollectionJsonProvider;
    }

    #endregion

    #region IActiveModelWebContract

    /// <inheritdoc/>
    public string ActiveModel => _sharedImpl.ActiveModelJson;

    /// <inheritdoc/>
    public string IssuesFilters 
    { 
        // Reads and writes both go through the shared implementation, which stores the filters and
        // handles null or empty values.
        get => _sharedImpl.FiltersJson;
        set { _sharedImpl.FiltersJson = value; }
    }
    /// <inheritdoc/>
    public string AnalyticsInfo => _sharedImpl.AnalyticsInfo.ToJson();
    /// <inheritdoc/>
    public async Task<string> GetCurrentModels()
    {
        // CancellationToken.None is passed, so a page request cannot cancel the lookup once
        // started.
        string jsonResult = await _modelCollectionJsonProvider.GetModelCollectionJson(CancellationToken.None);

        return jsonResult;
    }    

    /// <inheritdoc/>
    public async Task<string> GetSelectedModels()
    {
        // The shared implementation returns DTOs, which are serialized here as one JSON array.
        IEnumerable<RelatedModelDto> selectedModels = await _sharedImpl.GetSelectedModels().ConfigureAwait(false);

        return selectedModels.ToJson();
    }

    /// <inheritdoc/>
    public async Task<string> GetAssociatedModels()
    {
        // The whole result object is serialized, not only the list of items.
        AssociatedModelResultsDto associatedModelResults = await _associatedModelsImpl.GetSelectedItems(CancellationToken.None).ConfigureAwait(false);

        return associatedModelResults.ToJson();
    }
    #endregion
}
