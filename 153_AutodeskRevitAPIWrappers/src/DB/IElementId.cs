using System;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ElementId" />
/// </summary>
public interface IElementId : IRevitAdapter, IEquatable<IElementId>, IComparable<IElementId>
{
    /// <summary>
    ///     A synonym for ElementId.IntegerValue cast to Int64. Direct access is preferred.
    /// </summary>
    long Value { get; }
}
