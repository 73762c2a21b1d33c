/*
 * Plain data holder for one palette category. The constructor sets each string to empty and each
 * list to a new empty list, so a new instance has no null members.
 */
using System.Collections.Generic;

namespace Advance.AdvPalette
{
    public class PaletteCategory
    {
        public PaletteCategory()
        {
            this.Name = "";
            this.Id = "";
            this.Image = "";
            this.ImageInactive = "";
            this.BkgImage = "";
            this.Items = new List<PaletteItem>();
            PreviewCategoryImages = new List<string>();
        }
        public string Name { get; set; }
        public string Id { get; set; }
        public List<PaletteItem> Items { get; set; }
        public string Image { get; set; }
        public string ImageInactive { get; set; }
        public string BkgImage { get; set; }
        public List<string> PreviewCategoryImages { get; set; }
    }
}
