/*
 * Full push pin that also carries an optional field of view.
 */
namespace Autodesk.Revit.Issues.Management.PushPins;

public interface IFullPerspectivePushPin : IFullPushPin, IPushPin
{
    double? FieldOfView { get; }
}
