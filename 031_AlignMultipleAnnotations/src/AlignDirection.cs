namespace AlignMultipleAnnotations;

/// <summary>
/// The view axis along which an alignment moves the annotations.
/// </summary>
public enum AlignDirection
{
    Horizontal,
    Vertical
}
