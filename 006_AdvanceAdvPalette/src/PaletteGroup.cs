/*
 * Named group of palette categories; strings start empty and the category list starts as an empty
 * list rather than null.
 */
namespace Advance.AdvPalette
{
    using System.Collections.Generic;

    public class PaletteGroup
    {
        public PaletteGroup()
        {
            Name = "";
            Id = "";
            Image = "";
            Categories = new List<PaletteCategory>();
        }

        public string Name { set; get; }
        public string Id { set; get; }
        public string Image { set; get; }

        public List<PaletteCategory> Categories { set; get; }

    }
}
