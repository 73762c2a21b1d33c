/*
 * Wraps Revit's Application behind IApplication. Journal comments pass straight through. Documents
 * builds a new DocumentSetAdapter on every read, around whatever set the wrapped
 * Instance.Documents returns at that moment.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.ApplicationServices.Impl;

/// <inheritdoc cref="IApplication" />
[ExcludeFromCodeCoverage]
public class ApplicationAdapter : RevitAdapter<Autodesk.Revit.ApplicationServices.Application>, IApplication
{
    /// <inheritdoc />
    public ApplicationAdapter(Autodesk.Revit.ApplicationServices.Application instance) : base(instance)
    {
    }

    /// <inheritdoc />
    public IDocumentSet Documents => new DocumentSetAdapter(Instance.Documents);

    /// <inheritdoc />
    public void WriteJournalComment(string comment, bool timeStamp)
    {
        Instance.WriteJournalComment(comment, timeStamp);
    }
}
