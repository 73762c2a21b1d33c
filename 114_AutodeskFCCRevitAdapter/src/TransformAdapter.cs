using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="ITransform"/>.
    /// </summary>
    public class TransformAdapter : ITransform
    {
        private readonly Autodesk.Revit.DB.Transform _transform;

        public TransformAdapter(Autodesk.Revit.DB.Transform transform)
        {
            _transform = transform ?? throw new ArgumentNullException(nameof(transform));
        }

        /// <summary>
        /// The point is copied to a native XYZ, transformed, and wrapped again; the input is left
        /// unchanged.
        /// </summary>
        public IXYZ OfPoint(IXYZ point)
            => new XYZAdapter(_transform.OfPoint(new Autodesk.Revit.DB.XYZ(point.X, point.Y, point.Z)));
        public Transform NativeTransform => _transform;
    }
}
