/*
 * Base for push pins that carry a complete camera: eye, location, target, up and world-up vectors.
 * The constructor requires each of them and IsOrthographic to be non-null, after the PushPin
 * checks. Subclasses choose what BoxSize means.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public abstract class FullPushPin : PushPin, IFullPushPin
    {
        protected FullPushPin(PushPinData data) : base(data)
        {
            Check.IsNotNull(data, nameof(data));
            Check.IsNotNull(data.Eye, nameof(data));
            Check.IsNotNull(data.IsOrthographic, nameof(data));
            Check.IsNotNull(data.Location, nameof(data));
            Check.IsNotNull(data.Target, nameof(data));
            Check.IsNotNull(data.Up, nameof(data));
            Check.IsNotNull(data.WorldUpVector, nameof(data));

            // Each array is stored by reference, not copied, so these properties share their
            // arrays with the PushPinData they came from.
            Eye = data.Eye;
            Location = data.Location;
            Target = data.Target;
            Up = data.Up;
            WorldUp = data.WorldUpVector;
        }

        public double[] Eye { get; }

        public double[] Location { get; }

        public double[] Target { get; }

        public double[] Up { get; }

        public double[] WorldUp { get; }

        public abstract double? BoxSize { get; }
    }
}
