/*
 * Models rectangular, circular and oval cross-sections as immutable records that validate their
 * dimensions on construction. From those dimensions they derive area, perimeter, aspect ratios and
 * an equivalent round diameter. Each shape supplies its own formulas through the abstract members,
 * while Profile adds a tolerance-based size comparison.
 */
using System;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public abstract record Profile
    {
        public abstract double Width { get; }
        public abstract double Height { get; }
        public abstract double Ratio { get; }
        public abstract double Area { get; }
        public abstract double Perimeter { get; }
        public abstract double EquivalentDiameter { get; }
        /// <summary>
        /// Short side over long side, in (0, 1]: a 200 by 100 profile gives 0.5 whichever way
        /// round.
        /// </summary>
        public virtual double RatioNorm => Math.Min(Height, Width) / Math.Max(Height, Width);

        /// <summary>
        /// Shapes of different runtime types never match, so a circle and a square of the same
        /// width and height are not the same size.
        /// </summary>
        public bool SameSize(Profile other, double tol = 1e-9)
            => GetType() == other.GetType()
            && Math.Abs(Width - other.Width) < tol
            && Math.Abs(Height - other.Height) < tol;

        protected static void ValidateDimension(double value, string name)
        {
            // The negated IsFinite check also rejects NaN, which would slip past a value <= 0 test
            // alone.
            if (!double.IsFinite(value) || value <= 0)
                throw new ArgumentOutOfRangeException(
                    name,
                    value,
                    $"{name} must be strictly positive and finite."
                );
        }
    }

    public sealed record RectangularProfile : Profile
    {
        private readonly double _width;
        private readonly double _height;

        public override double Width => _width;
        public override double Height => _height;

        public override double Ratio => Width / Height;

        public RectangularProfile(double width, double height)
        {
            ValidateDimension(width, nameof(width));
            ValidateDimension(height, nameof(height));
            _width = width;
            _height = height;
        }

        public override double Area => Width * Height;

        public override double Perimeter => 2 * Width + 2 * Height;

        /// <summary>
        /// For a 1 by 1 square this gives 1.3 / 2^0.25 ≈ 1.093.
        /// </summary>
        public override double EquivalentDiameter => 1.3 * Math.Pow(Height * Width, 0.625) / Math.Pow(Height + Width, 0.25);
    }

    public sealed record CircularProfile : Profile
    {
        private readonly double _diameter;
        public double Diameter => _diameter;

        public override double Width => Diameter;
        public override double Height => Diameter;
        public override double Ratio => 1.0;
        /// <summary>
        /// Fixed at 1.0 rather than computed, since width and height are the same diameter.
        /// </summary>
        public override double RatioNorm => 1.0;

        public CircularProfile(double diameter)
        {
            ValidateDimension(diameter, nameof(diameter));
            _diameter = diameter;
        }

        public override double Area => Math.PI * Diameter * Diameter/ 4;

        public override double Perimeter => Math.PI * Diameter;

        public override double EquivalentDiameter => Diameter;
    }

    public sealed record OvalProfile : Profile
    {
        private readonly double _width;
        private readonly double _height;

        public override double Width => _width;
        public override double Height => _height;
        public override double Ratio => Width / Height;

        public OvalProfile(double width, double height)
        {
            ValidateDimension(width, nameof(width));
            ValidateDimension(height, nameof(height));
            _width = width;
            _height = height;
        }

        public override double Area => Math.PI * Width * Height / 4;

        /// <summary>
        /// Approximates the ellipse with semi-axes W/2 and H/2; when W equals H it reduces to π
        /// times the diameter, matching CircularProfile.
        /// </summary>
        public override double Perimeter => 2 * Math.PI * Math.Sqrt((Width* Width + Height*Height) / 8);

        /// <summary>
        /// For W = H = 1 this gives about 1.001, close to the diameter a circle of that size would
        /// report.
        /// </summary>
        public override double EquivalentDiameter => 1.55 * Math.Pow(Area, 0.625) / Math.Pow(Perimeter, 0.25);
    }
}
