// Stand-in for the CAD host's data-model API: Line, a straight curve; its parameter is the distance from its origin.
namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        private Line(XYZ origin, XYZ direction, double length)
        {
            Origin = origin;
            Direction = direction;
            MakeBound(0, length);
        }

        public XYZ Origin { get; private set; }

        public XYZ Direction { get; private set; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => endpoint1.IsAlmostEqualTo(endpoint2)
            ? throw new Exceptions.ArgumentsInconsistentException(new Exceptions.FunctionId(), "The end points are too close together.")
            : new Line(endpoint1, endpoint2.Subtract(endpoint1).Normalize(), endpoint1.DistanceTo(endpoint2));

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            var line = new Line(origin, direction.Normalize(), 0);
            line.MakeUnbound();
            return line;
        }

        /// <summary>The line moved by the distance along its direction crossed with the reference vector.</summary>
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ side = Direction.CrossProduct(referenceVector);
            if (side.IsZeroLength())
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The reference vector is parallel to the line.");
            return CreateTransformed(Transform.CreateTranslation(side.Normalize().Multiply(offsetDist)));
        }

        private protected override double ParameterScale => 1.0;

        private protected override (XYZ point, XYZ first, XYZ second) EvaluateAll(double parameter) =>
            (Origin.Add(Direction.Multiply(parameter)), Direction, XYZ.Zero);

        private protected override double NearestParameter(XYZ point) => point.Subtract(Origin).DotProduct(Direction);

        /// <summary>
        /// The bounds stay as they were, so a scaling transform gives a line of the old length
        /// here, whereas the host's transformed line takes the scaled length.
        /// </summary>
        public override Curve CreateTransformed(Transform transform)
        {
            var line = (Line)Clone();
            line.Origin = transform.OfPoint(Origin);
            line.Direction = transform.OfVector(Direction).Normalize();
            return line;
        }
    }
}
