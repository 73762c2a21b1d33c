/*
 * Wraps one fabrication item file as a leaf in the part-browser tree. It exposes the file's name,
 * a tooltip built from the parent folder path, a loaded flag and a thumbnail that is created only
 * when first needed. Setting IsLoaded also re-raises ItemVisibility, so loaded files drop out of
 * view and NextVisibleSibling skips them. SetImage builds the thumbnail once under a lock;
 * ItemFolder calls it from background tasks, and later reads of Image return the cached result.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Autodesk.Revit.DB;
using FabricationPartBrowser;
using FabricationPartBrowser.Properties;

namespace FabricationPartBrowser.Modules
{
    public class ItemFile : Item
    {
        /// <summary>
        /// Loaded files are hidden: ItemVisibility and NextVisibleSibling both treat true as not
        /// shown.
        /// </summary>
        bool m_isLoaded = false;
        ImageSource m_image;
        internal FabricationItemFile m_itemFile { get; set; }
        /// <summary>
        /// Guards the check-then-build in SetImage, so concurrent callers create the thumbnail at
        /// most once.
        /// </summary>
        private readonly object m_imageLock = new object();

        public ItemFile(FabricationItemFile itemFile, ItemFolder parent) : base(parent)
        {
            m_itemFile = itemFile;
        }

        public override string ToolTip
        {
            get
            {
                // Stays empty for a file with no parent folder. Otherwise it is the folder path, a
                // slash, and the file name without its extension; e.g. a file "Elbow.itm" under
                // Root/Duct gives "Root/Duct/Elbow".
                string toolTip = "";
                if (Parent != null)
                {
                    string folderPath = Parent.GetItemFolderPath();
                    string fileName = Path.GetFileName(m_itemFile.Identifier);
                    fileName = Path.ChangeExtension(fileName, null);
                    toolTip = folderPath + "/" + fileName;
                    // Files in internal use get a second paragraph with the can't-unload message.
                    if (m_itemFile.IsUsedInternal())
                    {
                        toolTip += "\n\n";
                        toolTip += Resources.StringCantUnloadPart;
                    }
                }
                return toolTip;
            }
        }

        public string Identifier => m_itemFile.Identifier;

        public override string Name => Path.GetFileNameWithoutExtension(m_itemFile.Identifier);

        public bool IsLoaded
        {
            get { return m_isLoaded; }
            set
            {
                if (m_isLoaded == value)
                    return;

                m_isLoaded = value;
                NotifyPropertyChanged("IsLoaded");
                // ItemVisibility is derived from this flag, so bindings on it must be told too.
                NotifyPropertyChanged("ItemVisibility");
            }
        }

        public override Visibility ItemVisibility
        {
            get
            {
                if (IsLoaded == false)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public ImageSource ImageDirect
        {
            // Forces a load before returning, unlike Image, which only returns what an earlier
            // SetImage stored and may be null.
            get
            {
                SetImage();
                return m_image;
            }
        }

        public ImageSource Image => m_image;

        public void SetImage()
        {
            if (m_itemFile == null)
                return;

            lock (m_imageLock)
            {
                // Once an image is stored, later calls return at once and never replace it.
                if (m_image != null)
                    return;

                using (var bitmap = m_itemFile.GetImage())
                {
                    if (bitmap == null)
                        return;

                    var imageSource = FabPartUtility.ChangeBitmapToImageSource(bitmap) as BitmapSource;
                    // Freezing makes the WPF image immutable, so threads other than the one that
                    // built it can read it; this matters because SetImage is started from
                    // background tasks.
                    imageSource.Freeze();
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        m_image = imageSource;
                        NotifyPropertyChanged("Image");
                    });
                }
            }
        }

        public override void Dispose()
        {
            // Releases only the wrapped Revit item file.
            m_itemFile.Dispose();
        }

        public override string ToString() => Name;

        public override bool IsItemFile => true;

        public ItemFile NextVisibleSibling
        {
            get
            {
                if (Parent == null)
                    return null;

                // Works on a fresh list snapshot of the parent's files, and returns null if this
                // file is no longer among them.
                int index = Parent.ItemFiles.IndexOf(this);
                if (index < 0)
                    return null;

                // Searches forward first, then backward, for the nearest file that is not loaded.
                // Example: with files [A, B(loaded), C(this), D(loaded)], nothing is found
                // forward; going back, B is skipped and A is returned.
                for (int i = index + 1; i < Parent.ItemFiles.Count; i++)
                {
                    var sibling = Parent.ItemFiles[i];
                    if (sibling != null && !sibling.IsLoaded)
                        return sibling;
                }

                for (int i = index - 1; i >= 0; i--)
                {
                    var sibling = Parent.ItemFiles[i];
                    if (sibling != null && !sibling.IsLoaded)
                        return sibling;
                }

                return null;
            }
        }

        public bool IsUsed => m_itemFile.IsUsedInternal();
    }
}
