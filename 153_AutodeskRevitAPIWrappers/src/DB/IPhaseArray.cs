using System.Collections.Generic;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This class is an adapter for Autodesk.Revit.DB.PhaseArray.
/// </summary>
public interface IPhaseArray : IRevitAdapter, IEnumerable<IPhase>
{
    /// <summary>
    /// Positional access; indexes run from 0 to Size - 1.
    /// </summary>
    IPhase this[int index] { get; }

    /// <summary>
    ///     Whether the PhaseArray is empty.
    /// </summary>
    bool IsEmpty { get; }

    /// <summary>
    ///     Returns the size of the PhaseArray.
    /// </summary>
    int Size { get; }
}
