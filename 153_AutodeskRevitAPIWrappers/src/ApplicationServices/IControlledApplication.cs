using System;
using Autodesk.Revit.API.Wrappers.DB.Events;

namespace Autodesk.Revit.API.Wrappers.ApplicationServices;

/// <summary>
///     Provides access to application-wide events and write journal comments.
/// </summary>
public interface IControlledApplication
{
    /// <summary>
    ///     The current version of the running Revit
    /// </summary>
    string VersionNumber { get; }

    /// <summary>
    ///     Saves a comment to the journal file.
    /// </summary>
    /// <param name="comment">The comment to save to the journal file.</param>
    /// <param name="timeStamp">
    ///     Indicates whether to add the saved comment as a new journal file entry before or after a time
    ///     stamp. True if saving the comment before a time stamp, false if saving the comment after a time stamp.
    /// </param>
    void WriteJournalComment(string comment, bool timeStamp);

    /// <summary>
    ///     Triggered when a document is opened.
    /// </summary>
    event EventHandler<IDocumentOpenedEventArgs> DocumentOpened;

    /// <summary>
    ///     Triggered when a document synchronizes with central.
    /// </summary>
    event EventHandler<IDocumentSynchronizingWithCentralEventArgs> DocumentSynchronizingWithCentral;

    /// <summary>
    ///     Triggered after a document synchronizes with central.
    /// </summary>
    event EventHandler<IDocumentSynchronizedWithCentralEventArgs> DocumentSynchronizedWithCentral;
}
