using System;
using Autodesk.Revit.API.Wrappers.DB.Events;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Document" />
/// </summary>
public interface IDocument : IRevitAdapter, IDisposable
{
    /// <summary>
    ///     View which is active in this document.
    /// </summary>
    IView ActiveView { get; }

    /// <summary>
    ///     Informs you whether the given document is detached.
    /// </summary>
    bool IsDetached { get; }

    /// <summary>
    ///     Informs you whether the given document is a link.
    /// </summary>
    bool IsLinked { get; }

    /// <summary>
    ///     Informs you whether the given document is a cloud model.
    /// </summary>
    bool IsModelInCloud { get; }

    /// <summary>
    ///     Whether the Document is workshared.
    /// </summary>
    bool IsWorkshared { get; }

    /// <summary>
    ///     The full path of the current file.
    /// </summary>
    string PathName { get; }

    /// <summary>
    ///     Returns the title of this document.
    /// </summary>
    string Title { get; }
    /// <summary>
    /// Raised before this document closes.
    /// </summary>
    event EventHandler<IDocumentClosingEventArgs> DocumentClosing;
    /// <summary>
    /// Raised after a save completes; DocumentSaving is the matching before-save event.
    /// </summary>
    event EventHandler<IDocumentSavedEventArgs> DocumentSaved;
    /// <summary>
    /// Raised after Save As completes; pairs with DocumentSavingAs.
    /// </summary>
    event EventHandler<IDocumentSavedAsEventArgs> DocumentSavedAs;
    /// <summary>
    /// Raised before a save starts.
    /// </summary>
    event EventHandler<IDocumentSavingEventArgs> DocumentSaving;
    /// <summary>
    /// Raised before Save As starts.
    /// </summary>
    event EventHandler<IDocumentSavingAsEventArgs> DocumentSavingAs;

    /// <summary>
    ///     Returns the associated cloud model path of the document. Returns null if IsModelInCloud is false
    /// </summary>
    IModelPath GetCloudModelPath();

    /// <summary>
    ///     Obtains an element given its UniqueId.
    /// </summary>
    /// <param name="uniqueId">The string corresponding to the UniqueId of the wanted element.</param>
    IElement GetElement(string uniqueId);

    /// <summary>
    ///     Returns the element with the given id, or null if no element with that id exists in the document.
    ///     For links to other Revit documents, you should call the overload which takes RevitLinkInstance, to ensure the
    ///     element Id is resolved correctly.
    /// </summary>
    /// <param name="elementId">The ElementId of the element to be returned.</param>
    IElement GetElement(IElementId elementId);

    /// <summary>
    ///     Queries whether the object is valid for the whole life of revit application.
    /// </summary>
    bool IsValidObject { get; }
    /// <summary>
    ///     The cloud model URN associated with this document, as a Base64-encoded string.
    /// </summary>
    string GetCloudModelUrn();
    /// <summary>
    /// Display unit settings; query with a spec id such as ISpecTypeIdStatic.Length and compare the
    /// result against IUnitTypeIdStatic values.
    /// </summary>
    IUnits GetUnits();

    /// <summary>
    ///     Gets the Cloud Hub ID associated with the document if the document is a cloud model
    ///     Returns an empty string if the document is not a cloud model
    /// </summary>
    /// <remarks>
    ///     For cloud models, the result of this function is the same as ExternalResourceExtension.GetHubId
    ///     when ModelPath.Extension == BIM360
    /// </remarks>
    string GetHubId();

    /// <summary>
    ///     Gets the Cloud Project ID associated with the document.
    ///     Returns an empty string if the document is not a cloud model
    /// </summary>
    /// <remarks>
    ///     For cloud models, the result of this function is the same as ExternalResourceExtension.GetProjectId
    ///     when ModelPath.Extension == BIM360
    /// </remarks>
    string GetProjectId();

    /// <summary>
    /// The options must use FitToPage when ExportRange is VisibleRegionOfCurrentView; FilePath sets
    /// where the image is written.
    /// </summary>
    void ExportImage(IImageExportOptions options);
    /// <summary>
    /// Phases of this document; CreatedPhaseId, DemolishedPhaseId and the view phase parameter hold
    /// ids of these.
    /// </summary>
    IPhaseArray Phases { get; }
}
