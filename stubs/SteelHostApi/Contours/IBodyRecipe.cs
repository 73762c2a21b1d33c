// Stand-in for the steel host's contours API: how a feature's body is built.
namespace Autodesk.AdvanceSteel.Contours
{
    public interface IBodyRecipe
    {
        eRecipeType Type { get; }

        /// <summary>The recipe's coordinate system in world coordinates.</summary>
        Geometry.Matrix3d Mat2WCS { get; }

        /// <summary>The outlines the body is built from.</summary>
        Geometry.Polyline3d[] Profiles { get; set; }

        /// <summary>Direction and length of an extrusion.</summary>
        Geometry.Vector3d ExtrusionDirection { get; }
    }
}
