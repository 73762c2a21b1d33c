/*
 * Holds a palette as an XML-serialisable model: display style, resource file names, separators,
 * favorites id, groups and categories. Deserialize reads a file with XmlSerializer and passes the
 * result to SetFrom. SetFrom copies the settings, expands per-item separator and row-end flags
 * into separate marker items, and wraps the top-level categories into a group when none was
 * loaded. Serialize writes the object back as XML. Both methods swallow errors.
 */
namespace Advance.AdvPalette
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    public class PaletteData
    {
        /// <summary>
        /// Written into Version by the constructor; SetFrom later replaces it with whatever version
        /// the loaded data carried.
        /// </summary>
        public const string CurrentVersion = "1";

        public PaletteData()
        {
            Name = "";
            Id = "";
            Version = CurrentVersion;
            Image = "";
            ResourceDll = "";
            PreviewResourceDll = "";
            CanDock = false;
            AutoHide = false;
            AllowEditing = true;
            PaletteDisplayStyle = (int)Advance.AdvPalette.PaletteDisplayStyle.Window;
            PreviewStartImages = new List<string>();
            Groups = new List<PaletteGroup>();
            Categories = new List<PaletteCategory>();
            // -1 stands for no favorites category; categories compare their string Id against its
            // text form.
            FavoritesCategoryId = -1;
            SeparatorCommands = ";";
            SeparatorCommandArguments = " ";

        }

        public int FavoritesCategoryId { set; get; }

        public int PaletteDisplayStyle { set; get; }

        #region All about Preview pictures
        public List<string> PreviewStartImages { set; get; }
        #endregion

        public string Name { set; get; }
        public string Version { set; get; }
        public string Id { set; get; }
        public string Image { set; get; }
        public string ResourceDll { set; get; }
        public string PreviewResourceDll { set; get; }
        public bool CanDock { set; get; }
        public bool AutoHide { set; get; }
        public bool AllowEditing { set; get; }
        public string SeparatorCommands { set; get; }
        public string SeparatorCommandArguments { set; get; }

        public List<PaletteGroup> Groups { set; get; }
        public List<PaletteCategory> Categories { set; get; }

        /// <summary>
        /// Copies scalar settings and takes pd's lists by reference, so this object and pd share
        /// PreviewStartImages and Groups afterwards; pd's category lists are also changed in place
        /// by PrepareCategories.
        /// </summary>
        public void SetFrom(PaletteData pd)
        {
            Name = pd.Name;
            Id = pd.Id;
            Version = pd.Version;
            Image = pd.Image;
            ResourceDll = pd.ResourceDll;
            PreviewResourceDll = pd.PreviewResourceDll;
            CanDock = pd.CanDock;
            AutoHide = pd.AutoHide;
            AllowEditing = pd.AllowEditing;
            SeparatorCommands = pd.SeparatorCommands;
            SeparatorCommandArguments = pd.SeparatorCommandArguments;
            #region All about Preview pictures
            PreviewStartImages = pd.PreviewStartImages;
            #endregion
            PaletteDisplayStyle = pd.PaletteDisplayStyle;
            FavoritesCategoryId = pd.FavoritesCategoryId;
            foreach (PaletteGroup pg in pd.Groups)
            {
                PrepareCategories(pg.Categories);
            }
            PrepareCategories(pd.Categories);

            // if there are no groups defined,
            // create one group holding all categories
            if (pd.Groups.Count == 0)
            {
                // The synthesized group gets Id "1" and shares pd.Categories' list; because
                // pd.Groups then becomes Groups, both objects see it.
                PaletteGroup pg = new PaletteGroup();
                pg.Id = "1";
                pg.Categories = pd.Categories;
                pd.Groups.Add(pg);
            }

            Groups = pd.Groups;
        }


        /// <summary>
        /// Each item with a command and AddSeparator or IsRowEnder loses the flag and gets a new
        /// empty-command item carrying it right after. Each insertion restarts the scan; markers
        /// have no command, so they are never expanded again and the loop ends. AddSeparator goes
        /// first: an item A with both flags becomes [A, separator], then [A, row end, separator].
        /// </summary>
        private static void PrepareCategories(List<PaletteCategory> categories)
        {
            if (categories != null)
            {
                foreach (PaletteCategory pc in categories)
                {
                    #region Insert separator out of separator flag
                    bool bInserted = true;
                    while (bInserted)
                    {
                        bInserted = false;
                        if (pc.Items != null)
                        {
                            for (int ii = 0; ii < pc.Items.Count; ii++)
                            {
                                if (string.IsNullOrEmpty(pc.Items[ii].Command) == false)
                                {
                                    if (pc.Items[ii].AddSeparator)
                                    {
                                        pc.Items[ii].AddSeparator = false;
                                        PaletteItem pi = new PaletteItem();
                                        pi.AddSeparator = true;
                                        pc.Items.Insert(ii + 1, pi);
                                        bInserted = true;
                                        break;
                                    }
                                    else if (pc.Items[ii].IsRowEnder)
                                    {
                                        pc.Items[ii].IsRowEnder = false;
                                        PaletteItem pi = new PaletteItem();
                                        pi.IsRowEnder = true;
                                        pc.Items.Insert(ii + 1, pi);
                                        bInserted = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Writes a copy beside the file and puts it in place only once complete, so a failed save
        /// leaves the previous file whole. Any failure, including an unwritable path, is swallowed
        /// and leaves no error.
        /// </summary>
        public virtual void Serialize(string fileName)
        {
            try
            {
                string tempFileName = fileName + ".tmp";
                using (StreamWriter sw = new StreamWriter(File.Create(tempFileName)))
                {
                    // Uses the runtime type, so a derived palette class is written with its own
                    // members.
                    XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                    xmlSerializer.Serialize(sw, this);
                    sw.Flush();
                }
                File.Move(tempFileName, fileName, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The file's XML must match this object's runtime type; the result is copied in through
        /// SetFrom, and a failure before that leaves this object unchanged.
        /// </summary>
        public virtual void Deserialize(string fileName)
        {
            object obj = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

                using (StreamReader sr = new StreamReader(fileName))
                {
                    obj = xmlSerializer.Deserialize(sr);
                    SetFrom((PaletteData)obj);

                }
            }
            catch (Exception)
            {
            }
        }
    }
}
