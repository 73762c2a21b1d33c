namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// What is left out below an instance whose geometry is cached: its meshes, or all but its lights.
    /// </summary>
    internal class ExportIndicator
    {
        public bool SkipMesh { get; set; }
        public bool ExportLightOnly { get; set; }
    }
}
