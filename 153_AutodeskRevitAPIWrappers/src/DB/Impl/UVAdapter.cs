/*
 * Wraps a Revit UV, exposing its two coordinates plus addition and scalar multiplication.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class UVAdapter(UV instance) : RevitAdapter<UV>(instance), IUV
{
    public double U => Instance.U;

    public double V => Instance.V;

    public IUV Add(IUV source)
    {
        Check.IsNotNull(source);

        // The argument is null-checked and unwrapped, and Revit's result is wrapped in a new
        // adapter instead of being written back into this one.
        return new UVAdapter(Instance.Add(source.ToRevit<UV>()));
    }

    public IUV Multiply(double value)
    {
        return new UVAdapter(Instance.Multiply(value));
    }
}
