/*
 * Exposes a Revit PhaseArray as an enumerable, indexable collection of IPhase, wrapping each phase
 * as it is reached.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public sealed class PhaseArrayAdapter(PhaseArray instance) : RevitAdapter<PhaseArray>(instance), IPhaseArray
{
    public IEnumerator<IPhase> GetEnumerator()
        => Instance.Cast<Phase>().Select(x => new PhaseAdapter(x)).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator()
        => GetEnumerator();

    /// <summary>
    /// Every indexed read wraps the phase anew; the index is passed to Revit unchecked.
    /// </summary>
    public IPhase this[int index] => new PhaseAdapter(Instance[index]);

    public bool IsEmpty => Instance.IsEmpty;

    public int Size => Instance.Size;
}
