namespace AlignMultipleAnnotations;

/// <summary>
/// The view axis along which the annotations are spaced evenly.
/// </summary>
public enum DistributeDirection
{
    Horizontal,
    Vertical
}
