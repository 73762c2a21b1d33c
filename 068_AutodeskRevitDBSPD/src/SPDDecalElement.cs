using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>A decal appearance: the material under it and the decals on it.</summary>
    public class SPDDecalElement
    {
        public SPDDecalElement(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Material { get; set; } = string.Empty;
        public List<string> Decals { get; } = new List<string>();
    }
}
