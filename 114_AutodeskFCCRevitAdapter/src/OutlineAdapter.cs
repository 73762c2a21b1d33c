/*
 * Wraps a non-null native bounding outline and returns its corners as new point wrappers on each
 * read.
 */
using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IOutline"/>.
    /// </summary>
    public class OutlineAdapter : IOutline
    {
        private readonly Outline _outline;

        public OutlineAdapter(Outline outline)
        {
            _outline = outline ?? throw new ArgumentNullException(nameof(outline));
        }

        public IXYZ MinimumPoint => new XYZAdapter(_outline.MinimumPoint);

        public IXYZ MaximumPoint => new XYZAdapter(_outline.MaximumPoint);

        /// <summary>
        /// The point is copied into a native XYZ, and the tolerance is passed to Revit unchanged.
        /// </summary>
        public bool Contains(IXYZ point, double tolerance)
            => _outline.Contains(new XYZ(point.X, point.Y, point.Z), tolerance);
    }
}
