using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.ApplicationServices;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.ApplicationServices.Application" />
/// </summary>
public interface IApplication
{
    /// <summary>
    ///     A container for all Documents currently open in the Revit session.
    /// </summary>
    IDocumentSet Documents { get; }

    /// <summary>
    ///     Saves a comment to the journal file.
    /// </summary>
    /// <param name="comment">The comment to save to the journal file.</param>
    /// <param name="timeStamp">
    ///     Indicates whether to add the saved comment as a new journal file entry before or after a time
    ///     stamp. True if saving the comment before a time stamp, false if saving the comment after a time stamp.
    /// </param>
    void WriteJournalComment(string comment, bool timeStamp);
}
