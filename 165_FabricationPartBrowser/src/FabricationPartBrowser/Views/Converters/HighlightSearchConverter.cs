/*
 * Supplies display text for search combo box items: files show their Name, folders their
 * DropDownName, and anything else, including null or an Item of neither kind, shows as an empty
 * string.
 */
using System.Windows;
using FabricationPartBrowser.Modules;
using FabSettings;

namespace FabricationPartBrowser.Views.Converters
{
    class HighlightSearchConverter : SearchComboBoxItemConverter
    {
        /// <summary>
        /// Returns the display text of an item file or folder.
        /// </summary>
        protected override string GetItemText(object obj)
        {
            Item item = obj as Item;
            if (item == null)
            {
                return string.Empty;
            }
            ItemFile itemFile = item as ItemFile;
            if (itemFile != null)
            {
                return itemFile.Name;
            }
            ItemFolder itemFolder = item as ItemFolder;
            if (itemFolder != null)
            {
                return itemFolder.DropDownName;
            }
            return string.Empty;
        }
        
    }
}
