namespace AlignMultipleAnnotations;

/// <summary>
/// The edge or centre line that the selected annotations are aligned to.
/// </summary>
public enum AlignType
{
    Left,
    CenterHor,
    Right,
    Top,
    CenterVert,
    Bottom
}
