/*
 * Full push pin for an orthographic camera, which reports its orthographic height as the box size.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public class FullOrthographicPushPin : FullPushPin, IFullOrthographicPushPin
    {
        public FullOrthographicPushPin(PushPinData data) : base(data)
        {
            Check.IsNotNull(data, nameof(data));
            Check.IsTrue(data.IsValidFullOrthographicPin(), nameof(data));
            // Reading .Value is safe here because the FullPushPin base constructor runs first and
            // has already rejected a null IsOrthographic.
            Check.IsTrue(data.IsOrthographic.Value, nameof(data));

            OrthographicHeight = data.OrthographicHeight;
        }

        public double? OrthographicHeight { get; }

        public override double? BoxSize => OrthographicHeight;
    }
}
