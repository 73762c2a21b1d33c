namespace Autodesk.Revit.DB.SPD
{
    /// <summary>A placement of geometry in a view: the geometry's name, the placement's name and its transform.</summary>
    public class LinkedElement
    {
        public string GeometryName { get; set; }
        public string LinkageName { get; set; }
        public string Transform { get; set; } = new SPDParameterValue.Mat4x4f().ToString();
    }
}
