/*
 * Wraps a fabrication item file as a browser button. It takes its name, validity and enabled state
 * from the file when constructed. It renders the file's bitmap, in colour only while takeoff is
 * allowed and the button is enabled, and greyed otherwise.
 */
using System.Windows.Media;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FabricationPartBrowser;

namespace Fabrication
{
    public class ItemFileServiceButton : ServiceButtonBase
    {
        #region ====================Properties
        public FabricationItemFile m_itemFile;
        #endregion

        #region ====================Construction
        public ItemFileServiceButton(FabricationItemFile itemFile)
        {
            m_itemFile = itemFile;
            // Only the file name is kept, without folder or extension: an identifier of
            // "Ducts\Elbow.itm" gives the name "Elbow".
            Name = Path.GetFileNameWithoutExtension(itemFile.Identifier);
            IsValid = itemFile.IsValid();
            // The enabled state follows validity, so an invalid file is shown disabled and carries
            // the unsupported-content tooltip instead of null.
            IsEnabled = (IsValid);
            UnsupportedTooltip = null;
            if (IsValid == false)
                UnsupportedTooltip = FabricationPartBrowser.Properties.Resources.StringUnsupportedContent;
        }
        #endregion

        #region ===========================Overrides
        public override System.Windows.Media.ImageSource ButtonImage
        {
            get
            {
                if (m_itemFile != null)
                {
                    // The bitmap is disposed when this block ends, so the image source is produced
                    // inside it.
                    using (var bmp = m_itemFile.GetImage())
                    {
                        if (bmp != null)
                        {
                            var bmpsrc = FabricationPartBrowser.FabPartUtility.ChangeBitmapToImageSource(bmp) as System.Windows.Media.Imaging.BitmapSource;
                            if (bmpsrc != null)
                            {
                                if (AllowTakeoff && IsEnabled)
                                    return bmpsrc;
                                // Reached when takeoff is not allowed or the button is disabled;
                                // the Gray32Float conversion shows the same picture without
                                // colour.
                                return new System.Windows.Media.Imaging.FormatConvertedBitmap(bmpsrc, System.Windows.Media.PixelFormats.Gray32Float, null, 0);
                            }
                        }
                    }
                }
                return null;
            }
        }

        public override string ToString()
        {
            if (m_itemFile != null)
                return m_itemFile.Identifier;
            return "ITEM FILE NAME IS NOT DEFINED";
        }

        public override string ButtonToolTip
        {
            // The tooltip shows the full identifier, while Name holds only the trimmed file name.
            get { return m_itemFile.Identifier; }
        }
        #endregion

    }
}
