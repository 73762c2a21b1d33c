/*
 * Exposes Revit's DocumentSet as IDocumentSet. IsEmpty and Size read the wrapped set. Enumeration
 * lazily yields a new DocumentAdapter for each Document as the caller advances.
 */
#nullable disable
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.ApplicationServices.Impl;

/// <inheritdoc cref="IDocumentSet" />
[ExcludeFromCodeCoverage]
public sealed class DocumentSetAdapter(DocumentSet instance) : RevitAdapter<DocumentSet>(instance), IDocumentSet
{
    /// <inheritdoc />
    public IEnumerator GetEnumerator()
    {
        foreach (Document d in Instance)
        {
            // Each enumeration pass creates fresh adapters.
            yield return new DocumentAdapter(d);
        }
    }

    /// <inheritdoc />
    public bool IsEmpty => Instance.IsEmpty;

    /// <inheritdoc />
    public int Size => Instance.Size;
}
