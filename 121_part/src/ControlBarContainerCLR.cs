/// <summary>
/// Delegate signatures for callbacks that receive a height, a width, or both.
/// </summary>
internal delegate void SetHeightDelegate(double height);
/// <summary>
/// Height comes before width in this parameter list.
/// </summary>
internal delegate void SetSizeDelegate(double height, double width);
internal delegate void SetWidhDelegate(double width);
