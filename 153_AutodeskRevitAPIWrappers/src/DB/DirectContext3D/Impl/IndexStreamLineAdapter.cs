/*
 * Passes index lines to a wrapped host IndexStreamLine, taking each one as an IIndexLine wrapper
 * and unwrapping it before the host call.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IIndexStreamLine" />
[ExcludeFromCodeCoverage]
public class IndexStreamLineAdapter(IndexStreamLine instance) : RevitAdapter<IndexStreamLine>(instance), IIndexStreamLine
{
    /// <inheritdoc />
    public void AddLine(IIndexLine line)
    {
        // The null check comes before ToRevit is called on the argument.
        Check.IsNotNull(line);
        Instance.AddLine(line.ToRevit<IndexLine>());
    }
}
