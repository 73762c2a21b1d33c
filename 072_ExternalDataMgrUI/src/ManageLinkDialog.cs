/*
 * Provides helper types for the external data manager browser: a cloneable table column
 * description, two enums, and two external-event workers that run in Revit's API context.
 * ThumbnailUpdateWorker looks up an element by a string id. When that element is an ImageType, it
 * renders a scaled PNG and keeps it as Base64 text for the caller to read after Execute.
 * UpdateDataWorker only forwards to the shared ExternalDataMgrBrowserHost, asking it to refresh
 * its data.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Convert = System.Convert;
using Drawing = System.Drawing;
using Imaging = System.Drawing.Imaging;
using IO = System.IO;
using Linq = System.Linq;
using UserInterfaceUtility;
using TypeConverter = System.ComponentModel.TypeConverter;

namespace ExternalDataMgrUI
{
    // Table columns information
    public class TableColumnInfo : ICloneable
    {
        public string Header { get; set; }
        public string Accessor { get; set; }
        public double? Width { get; set; }
        public bool? IsVisible { get; set; }
        public bool? DisableFilters { get; set; }

        public TableColumnInfo(string header, string accessor, double? width, bool? isVisible, bool? disableFilters)
        {
            Header = header;
            Accessor = accessor;
            Width = width;
            IsVisible = isVisible;
            DisableFilters = disableFilters;
        }
        /// <summary>
        /// Copies all five values into a new instance; the properties are strings or nullable value
        /// types.
        /// </summary>
        public object Clone()
        {
            return new TableColumnInfo(Header, Accessor, Width, IsVisible, DisableFilters);
        }
    }

    internal class ThumbnailUpdateWorker : UserInterfaceUtility.Framework.APIHandlers.IExternalEventWorker
    {
        public ThumbnailUpdateWorker(string rowIdIn)
        {
            m_rowId = ElementId.InvalidElementId;
            // Stays empty unless Execute produces an image, so an empty result means no thumbnail
            // was made.
            m_imageThumbnail = "";
            ElementId.TryParse(rowIdIn, out m_rowId);
        }

        private readonly ElementId m_rowId;
        private string m_imageThumbnail;

        public string GetImageThumbnail()
        {
            return m_imageThumbnail;
        }

        public void Execute(UIApplication uiApp)
        {
            try
            {
                // Reads the active document held by App.UIApp, not the uiApp argument; a missing
                // element or one that is not an ImageType leaves the thumbnail unchanged.
                if (App.UIApp.ActiveUIDocument.Document.GetElement(m_rowId) is ImageType imageType)
                {
                    var image = imageType.GetImage();
                    if (image != null)
                    {
                        // Scale down the image to fit in the viewport with AspectFit
                        double width = imageType.Width;
                        double height = imageType.Height;
                        // Landscape images take the full 256 width and a proportional height, e.g.
                        // 1024x512 gives 256x128; otherwise the height is 192, e.g. 600x800 gives
                        // 144x192 and 500x500 gives 192x192.
                        double scaledWidth = width > height ? THUMBNAIL_WIDTH : width * THUMBNAIL_HEIGHT / height;
                        double scaledHeight = width > height ? height * THUMBNAIL_WIDTH / width : THUMBNAIL_HEIGHT;

                        // The int casts truncate fractions before the image is resampled to that
                        // size.
                        Drawing.Bitmap resultBitmap = new Drawing.Bitmap(image, (int)scaledWidth, (int)scaledHeight);

                        // Take a snapshot of the picture
                        IO.MemoryStream stream = new IO.MemoryStream();
                        resultBitmap.Save(stream, Imaging.ImageFormat.Png);
                        byte[] thumbnailBuffer = stream.GetBuffer();
                        // These PNG bytes, as Base64, are what GetImageThumbnail returns.
                        m_imageThumbnail = Convert.ToBase64String(thumbnailBuffer);
                        stream.Close();
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException aex)
            {
                // Revit API failures are written to the journal instead of propagating.
                uiApp.Application.WriteJournalComment(aex.Message, false);
            }
        }

        public string GetName()
        {
            return "ThumbnailUpdateWorker";
        }
        private static int THUMBNAIL_WIDTH = 256;
        private static int THUMBNAIL_HEIGHT = 192;
    }

    public enum BrowserDataType
    {
        String,
        Number,
        Choice,
        Boolean,
        Icon,
        Thumbnail
    };

    internal class UpdateDataWorker : UserInterfaceUtility.Framework.APIHandlers.IExternalEventWorker
    {
        public UpdateDataWorker()
        {
        }

        public void Execute(UIApplication revitApp)
        {
            // Asks the shared host to refresh, passing false; nothing happens while no host
            // exists.
            ExternalDataMgrBrowserHost.Instance?.UpdateData(false);
        }

        public string GetName()
        {
            return "UpdateDataWorker";
        }
    }

    public enum DetailContolType
    {
        List,
        Table
    };
}
