// Stand-in for the CAD host's data-model API: Level, a named height.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }

        /// <summary>Makes a level at the elevation, named after the last level; needs an open transaction.</summary>
        public static Level Create(Document document, double elevation)
        {
            var level = new Level { Elevation = elevation, Category = new Category(new ElementId(BuiltInCategory.OST_Levels), nameof(BuiltInCategory.OST_Levels)) };
            document.CreateElement(level);
            level.Name = "Level " + document.Elements.OfType<Level>().Count();
            return level;
        }

        /// <summary>The elevation above the project's origin (the stand-in's project base point is at 0).</summary>
        public double ProjectElevation => Elevation;
    }
}
