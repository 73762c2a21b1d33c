// Stand-in for the steel host's modelling API: the base of elements drawn in the model (representation mode).
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class ConstructionElement : FilerObject
    {
        /// <summary>The representation modes (the host stores the mode as a number).</summary>
        public static class eReprMode
        {
            public const int kBase = 0;
            public const int kElement = 1;
        }

        public int ReprMode { get; set; }

        public string Role { get; set; } = "";

        /// <summary>Moves the element by the transformation (elements without a placement stay).</summary>
        public virtual void TransformBy(Geometry.Matrix3d m)
        {
        }

        /// <summary>The drawing layer the element is on.</summary>
        public string Layer { get; set; } = "0";

        /// <summary>Drawn elements are entities of the drawing.</summary>
        public override bool IsKindOf(FilerObject.eObjectType type) => type == FilerObject.eObjectType.kEntity || base.IsKindOf(type);

        /// <summary>The box around the element's body; null for elements without a modelled body.</summary>
        public virtual Geometry.Extents GeomExtents => null;

        /// <summary>The joint or connection object that created the element; null for an element drawn by the user.</summary>
        public PassiveConstructionObject DrivingPassiveConstructionObject { get; set; }

        public bool HasDrivingPassiveConstructionObject => DrivingPassiveConstructionObject != null;
    }
}
