namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// Plain mutable 3D coordinate triple.
/// </summary>
public sealed class Point3
{
    public double X { get; set; }

    public double Y { get; set; }

    public double Z { get; set; }
}
