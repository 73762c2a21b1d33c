/*
 * Holds three doubles with a caller-chosen type id and exposes them under the fixed keys x, y and
 * z. Each call creates a new key list and a new PrimitiveSingle.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Impl.Math
{
    public class XYZ : ComplexSingleBase, ISizeEstimable
    {
        private string _typeid;
        private double _x;
        private double _y;
        private double _z;

        public XYZ(string typeId, double x, double y, double z)
        {
            _typeid = typeId;
            _x = x;
            _y = y;
            _z = z;
        }

        public override string GetTypeid()
        {
            return _typeid;
        }

        public override IReadOnlyList<string> GetPropertyKeys()
        {
            return new List<string> { "x", "y", "z" };
        }

        public override IValue GetProperty(string key)
        {
            switch (key)
            {
                case "x":
                    return new PrimitiveSingle<double>(_x);
                case "y":
                    return new PrimitiveSingle<double>(_y);
                case "z":
                    return new PrimitiveSingle<double>(_z);
                // Unlike GenericComplexSingle, an unknown key throws ArgumentException rather than
                // KeyNotFoundException.
                default:
                    throw new ArgumentException($"Invalid key: {key}");
            }
        }

        /// <summary>
        /// Returns the same fixed estimate whatever the coordinates or type id; a containing
        /// GenericComplexSingle adds its own key and delimiter costs around it.
        /// </summary>
        public int EstimateSize()
        {
            return 75;
        }
    }
}
