/*
 * Full push pin for a perspective camera, which reports its field of view as the box size.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public class FullPerspectivePushPin : FullPushPin, IFullPerspectivePushPin
    {
        public FullPerspectivePushPin(PushPinData data) : base(data)
        {
            Check.IsNotNull(data, nameof(data));
            Check.IsTrue(data.IsValidFullPerspectivePin(), nameof(data));
            // The base constructor has already checked IsOrthographic for null, so .Value cannot
            // throw here, and it must be false.
            Check.IsFalse(data.IsOrthographic.Value, nameof(data));

            FieldOfView = data.FieldOfView;
        }

        public double? FieldOfView { get; }

        public override double? BoxSize => FieldOfView;
    }
}
