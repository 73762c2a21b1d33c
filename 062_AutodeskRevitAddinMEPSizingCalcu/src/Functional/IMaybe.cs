namespace Autodesk.Revit.Addin.MEPSizingCalculator.Functional;

/// <summary>
/// A carrier of a value that may be missing (null while there is none).
/// </summary>
public interface IMaybe<V> where V : struct
{
    V? Value { get; }
}
