/*
 * Full push pin that also carries an optional orthographic height.
 */
namespace Autodesk.Revit.Issues.Management.PushPins
{
    public interface IFullOrthographicPushPin : IFullPushPin, IPushPin
    {
        double? OrthographicHeight { get; }
    }
}
