/*
 * Groups one or more free-form faces with a single offset distance. An instance can be built
 * empty, as a copy of another instance, or from a rebar constraint. Callers then check whether any
 * face has geometry, match faces by their geometry, and read the offset to use for a given bar
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FreeFormRebar
{
    public class ComposedFace
    {
        public double Offset { get; set; }

        public List<FreeFormFace> Faces { get; set; }

        public List<Reference> ValidRefs => Faces.Where(xx => xx.Reference != null).Select(xx => xx.Reference).ToList();

        public ComposedFace()
        {
            Offset = 0;
            Faces = new List<FreeFormFace>();
        }

        /// <summary>
        /// Builds a new list and fills it with the result of copy on each face of the source.
        /// </summary>
        public ComposedFace(ComposedFace otherFace)
        {
            Offset = otherFace.Offset;
            Faces = new List<FreeFormFace>();
            foreach (var face in otherFace.Faces)
            {
                Faces.Add(face.copy());
            }
        }

        public ComposedFace(RebarConstraint constraint)
        {
            Faces = FreeFormFace.GetFreeFormFacesFromConstraint(constraint);
            // A constraint to cover takes its cover distance as the offset; any other constraint
            // takes its distance to the host face.
            Offset = constraint.IsToCover() ? constraint.GetDistanceToTargetCover() : constraint.GetDistanceToTargetHostFace();
        }

        /// <summary>
        /// Stops at the first face with non-null Face geometry, so an empty list gives false.
        /// </summary>
        public bool ContainsValidFaces()
        {
            foreach (var face in Faces)
            {
                if (face.Face != null)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsFace(FreeFormFace face)
        {
            foreach (var f in Faces)
            {
                // Stored faces with a null Face are skipped.
                if (f.Face != null && f.Face.Equals(face.Face))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A lone FreeFormSurface supplies its own offset for each bar. Any other arrangement,
        /// including several faces or none, uses the shared Offset.
        /// </summary>
        public virtual double GetOffsetForBarIndex(int barIdx)
        {
            if (Faces.Count == 1 && Faces[0] is FreeFormSurface)
            {
                return (Faces[0] as FreeFormSurface).getOffsetForBarIndex(barIdx);
            }
            return this.Offset;
        }
    }
}
