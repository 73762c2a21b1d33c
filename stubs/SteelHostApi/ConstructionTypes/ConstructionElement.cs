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
    }
}
