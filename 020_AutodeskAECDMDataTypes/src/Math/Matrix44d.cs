/*
 * Stores 16 doubles under the key elements. The base constructor runs before the count check, so
 * GetTypeid is already available for the error message.
 */
using Autodesk.AECDM.TraversalAPI;
using System.Collections.Generic;
using Autodesk.AECDM.DataTypes.Utility;
using System;

namespace Autodesk.AECDM.DataTypes.Math
{
    public sealed class Matrix44d : GenericComplexSingle
    {
        public Matrix44d(IList<double> elements) : base("autodesk.math:matrix44d-2.0.0", new Dictionary<string, TraversalAPI.Abstractions.IValue> { { "elements", new PrimitiveArray<double>(elements) } })  {
            if (elements.Count != 16) {
                throw new ArgumentException($"{this.GetTypeid()} must have 16 elements.");
            }
        }
    }
}
