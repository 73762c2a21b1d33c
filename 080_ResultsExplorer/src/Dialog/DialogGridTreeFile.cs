/*
 * Wraps one SDX file path. Factory methods fill it from the header or structure file name, and a
 * copy constructor duplicates it; DialogGridTreeResult derives from it.
 */
using ResultsExplorer.GridTree;
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Dialog
{
    public class DialogGridTreeFile
    {
        public DialogGridTreeFile()
        { }

        /// <summary>
        /// Only FileName is copied.
        /// </summary>
        public DialogGridTreeFile(DialogGridTreeFile file)
        {
            FileName = file.FileName;
        }

        #region Statics

        public static DialogGridTreeFile Header()
        {
            DialogGridTreeFile file = new DialogGridTreeFile();
            file.FileName = SdxHeader.GetFileName();
            return file;
        }

        public static DialogGridTreeFile Structure()
        {
            DialogGridTreeFile file = new DialogGridTreeFile();
            file.FileName = SdxStructure.GetFileName();
            return file;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Full sdx file path
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Indicates whether the file path is local or not
        /// </summary>
        /// 
        /// <remarks>
        /// This is deprecated.
        /// </remarks>
        public bool IsLocal
        {
            // Returns false for every instance; no setter exists.
            get
            {
                return false;
            }
        }

        #endregion
    }

}
