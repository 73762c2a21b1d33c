using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// This class is an abstract representation of the built in Revit document object. It hides all 
    /// dependendices of Autodesk.Revit.DB.Document.
    /// </summary>
    public interface IDocument
    {
        /// <summary>
        /// Per-document lifecycle events; each args type exposes the affected document.
        /// </summary>
        event EventHandler<IDocumentClosingEventArgs> DocumentClosing;
        event EventHandler<IDocumentSavedEventArgs> DocumentSaved;
        event EventHandler<IDocumentSavedAsEventArgs> DocumentSavedAs;
        event EventHandler<IDocumentSavingEventArgs> DocumentSaving;
        event EventHandler<IDocumentSavingAsEventArgs> DocumentSavingAs;
        /// <summary>
        /// The location of site. Return null if current document doesn’t belong to a Project.
        /// </summary>
        ISiteLocation SiteLocation { get; }

        /// <summary>
        /// Returns the application object that created the document.
        /// Return null if current document doesn’t belong to any application.
        /// </summary>
        IApplication Application { get; }

        /// <summary>
        /// Indicates whether the IDocument has been opened.
        /// </summary>
        bool IsValidObject { get; }

        /// <summary>
        /// Specifies whether a document has been detached from its central model.
        /// </summary>
        bool IsDetached { get; }

        /// <summary>
        /// Indicates whether a document is a linked file.
        /// </summary>
        bool IsLinked { get; }

        /// <summary>
        /// Returns true if the model is a cloud model and is online.
        /// </summary>
        bool IsModelInCloud { get; }

        /// <summary>
        /// Indicates whether a document is a workshared project.
        /// </summary>
        bool IsWorkshared { get; }

        /// <summary>
        /// Gets the full name for this document's file. If the document is not associated 
        /// with a file, it returns an empty string.
        /// </summary>
        string PathName { get; }

        /// <summary>
        /// Get the title of the document.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Cloud identifiers for the model; they are only meaningful when IsModelInCloud is true.
        /// </summary>
        string GetCloudModelUrn();

        string GetHubId();

 /// <summary>
 /// Project id of the cloud model.
 /// </summary>
 string GetProjectId();

        /// <summary>
        /// Indicates whether a project document is a family project.
        /// </summary>
       bool IsFamilyDocument { get; }
    }
}
