using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Represents the API object of the Autodesk Revit session.
    /// Abstraction of Autodesk.Revit.ApplicationServices.ControlledApplication
    /// </summary>
    public interface IControlledApplication
    {
        /// <summary>
        /// This method outputs a timestamped comment to journal file of the Revit session.
        /// </summary>
        void WriteJournalComment(string comment, bool timeStamp);

        /// <summary>
        /// A Document object has been opened by the user.
        /// </summary>
        event EventHandler<IDocumentOpenedEventArgs>? DocumentOpened;

        /// <summary>
        /// Raised when a user tries to save a Revit central file to a BIM 360 Document Management project.
        /// </summary>
        event EventHandler<IDocumentSynchronizingWithCentralEventArgs>? DocumentSynchronizingWithCentral;
        /// <summary>
        /// Raised after synchronization with central finishes; the args carry the local document.
        /// </summary>
        event EventHandler<IDocumentSynchronizedWithCentralEventArgs>? DocumentSynchronizedWithCentral;

        /// <summary>
        /// The version of Revit that this add-in is running within. A string in the form "Autodesk Revit mm.m.m.m".
        /// </summary>
        string VersionNumber { get; }
    }
}
