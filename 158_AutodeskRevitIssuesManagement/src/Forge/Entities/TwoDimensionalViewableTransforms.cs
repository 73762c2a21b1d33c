/*
 * Holds two float-array transforms for a 2D viewable; both are settable and unvalidated.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public sealed class TwoDimensionalViewableTransforms
    {
        public float[] UnitToLmvPageTransform { get; set; }
        public float[] LmvPageToLocalTransform { get; set; }
    }
}
