/*
 * Base for transform values; Identity builds a new IdentityTransform on every access.
 */
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;

namespace Autodesk.AECDM.DataTypes.Geometry
{
    public class Transform : GenericComplexSingle
    {
        public static IdentityTransform Identity
        {
            get { return new IdentityTransform(); }
        }

        /// <summary>
        /// Switches the given transform's type info to AnyOf over the generic transform type id and
        /// returns the same object. Anything not derived from Transform throws.
        /// </summary>
        public static T AttachAnyOf<T>(ref T transform)
        {
            var asTransform = transform as Transform;
            if (asTransform != null)
            {
                asTransform.SetTypeInfo(PropertyTypeInfo.AnyOf("autodesk.geometry:transform-1.0.0"));
                return transform;
            }

            throw new ArgumentException("Argument does not derive from Transform", "transform");
        }

        public Transform(string typeId) : base(typeId) { }
    }
}
