/*
 * Exposes the channel getters of a native colour-with-transparency as unsigned integers. The
 * adapter owns the native object and releases it when the adapter is disposed.
 */
using System;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IColorWithTransparency" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ColorWithTransparencyAdapter : RevitAdapter<Autodesk.Revit.DB.ColorWithTransparency>, IColorWithTransparency, IDisposable
{
    /// <inheritdoc />
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public ColorWithTransparencyAdapter(Autodesk.Revit.DB.ColorWithTransparency instance)
        : base(instance)
    { }

    /// <inheritdoc/>
    public void Dispose()
    {
        // Runs the shared release path with disposing set to true, then tells the garbage
        // collector that this adapter needs no finalization.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    public uint GetBlue() => Instance.GetBlue();

    /// <inheritdoc />
    public uint GetGreen() => Instance.GetGreen();

    /// <inheritdoc />
    public uint GetRed() => Instance.GetRed();

    /// <inheritdoc />
    public uint GetTransparency() => Instance.GetTransparency();

    protected virtual void Dispose(bool disposing)
    {
        // Only the explicit disposal path touches the wrapped native instance.
        if (disposing)
        {
            Instance.Dispose();
        }
    }
}
