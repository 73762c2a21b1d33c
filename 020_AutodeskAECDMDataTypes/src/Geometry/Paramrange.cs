/*
 * Represents a parameter interval as low, high and a range type, always storing all three
 * properties. The static factories fill any bound the type leaves unused with 0.
 */
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Collections.Generic;

namespace Autodesk.AECDM.DataTypes.Geometry
{
    public sealed class Paramrange : GenericComplexSingle
    {
        /// <summary>
        /// The type is stored as its integer value under its own type id, so member order fixes the
        /// stored numbers: infinite is 0 and empty is 4.
        /// </summary>
        public enum Type{
            infinite,
            finite,
            boundBelow,
            boundAbove,
            empty
        }

        public static Paramrange Infinite()
        {
            return new Paramrange(0, 0, Type.infinite);
        }

        public static Paramrange Finite(double lowValue, double highValue)
        {
            return new Paramrange(lowValue, highValue, Type.finite);
        }

        /// <summary>
        /// BoundBelow(2.5) stores low 2.5, high 0 and type 2.
        /// </summary>
        public static Paramrange BoundBelow(double lowValue)
        {
            return new Paramrange(lowValue, 0, Type.boundBelow);
        }

        public static Paramrange BoundAbove(double highValue)
        {
            return new Paramrange(0, highValue, Type.boundAbove);
        }

        public static Paramrange Empty()
        {
            return new Paramrange(0, 0, Type.empty);
        }


        public Paramrange(double lowValue, double highValue, Type rangeType) : base("autodesk.geometry:paramrange-2.0.0", new Dictionary<string, TraversalAPI.Abstractions.IValue> { { "low", new PrimitiveSingle<double>(lowValue) }, { "high", new PrimitiveSingle<double>(highValue) }, { "type", new PrimitiveSingle<int>("autodesk.geometry:paramrange.type-1.0.0", (int)rangeType) }  }) { }

    }
}
