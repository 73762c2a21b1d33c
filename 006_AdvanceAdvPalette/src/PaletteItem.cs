/*
 * One palette entry: command, description, images, state-button data and layout flags. On an item
 * with a command, PaletteData.PrepareCategories turns AddSeparator and IsRowEnder into separate
 * following marker items with an empty command. IsDummy, NoInputElements (default 2) and the
 * preview fields are only stored here.
 */
namespace Advance.AdvPalette
{
    using System.Collections.Generic;

    public class PaletteItem
    {
        public PaletteItem()
        {
            Description = "";
            Id = "";
            Command = "";
            CurrentState = 0;
            AddSeparator = false;
            IsRowEnder = false;
            IsStateButton = false;
            Images = new List<string>();
            #region All about Preview pictures
            PreviewImages = new List<string>();
            #endregion
            PreviewText = "";
            IsDummy = false;
            NoInputElements = 2;
        }
        public bool IsDummy { set; get; }
        public string Description { set; get; }
        public string Id { set; get; }
        public string Command { set; get; }
        public int NoInputElements { set; get; }
        public bool IsStateButton { set; get; }
        public int CurrentState { set; get; }
        public bool AddSeparator { set; get; }
        public bool IsRowEnder { set; get; }
        public List<string> Images { set; get; }
        #region All about Preview pictures
        public List<string> PreviewImages { set; get; }
        #endregion
        public string PreviewText { set; get; }
    }
}
