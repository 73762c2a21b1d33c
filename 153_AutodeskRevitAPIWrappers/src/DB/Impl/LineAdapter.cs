/*
 * Wraps a Revit Line, offering creation of a bound line and access to its endpoints as wrapped
 * points.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class LineAdapter(Line instance) : RevitAdapter<Line>(instance), ILine
{
    /// <summary>
    /// Ignores this instance; it calls Revit's static factory with the two unwrapped endpoints and
    /// wraps the new line.
    /// </summary>
    public ILine CreateBound(IXYZ endpoint1, IXYZ endpoint2)
    {
        Check.IsNotNull(endpoint1);
        Check.IsNotNull(endpoint2);

        return new LineAdapter(Line.CreateBound(endpoint1.ToRevit<XYZ>(), endpoint2.ToRevit<XYZ>()));
    }

    /// <summary>
    /// The index goes to Revit unchecked.
    /// </summary>
    public IXYZ GetEndPoint(int index) => new XYZAdapter(Instance.GetEndPoint(index));
}
