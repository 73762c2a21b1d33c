/*
 * Base class for loaders that bring one downloaded contextual data file into a Revit document.
 * Subclasses parse the representation JSON, name the download URL and file, and create the models.
 * The base class handles the download, computes a geolocation transform and reports the outcome to
 * the user. Callers run ParseRepresentationString, CanConvert, DownloadData and Load in that
 * order. Load relies on m_localFilePath, which DownloadData sets, and fills m_geoTransform before
 * CreateModels runs.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Geolocation.Services;
using Autodesk.Revit.DB.Geolocation.Services.Exceptions;
using Autodesk.Weave.Wpf.Enums;
using OrderData.Properties;
using OrderData.UI;
using System.IO;
using System.Threading.Tasks;

namespace OrderData.Utils
{
    public abstract class DataLoader
    {
        public string m_representationJSONStr;
        public string m_geolocationJSONString;
        protected string m_attributionJSONString;
        public Transform m_geoTransform;

        public DataLoader(string representationStr, string geolocationJSONString, string attributionJSONString)
        {
            m_representationJSONStr = representationStr;
            m_geolocationJSONString = geolocationJSONString;
            m_attributionJSONString = attributionJSONString;
        }

        public abstract bool ParseRepresentationString();
        public abstract void GetDownloadURLAndFileName(out string url, out string fileName);
        public abstract ConvertResult CreateModels(Document revitDoc);
        /// <summary>
        /// Set only by DownloadData; Load refuses to run while it is empty or while the file no
        /// longer exists.
        /// </summary>
        public string m_localFilePath = string.Empty;
        public virtual bool CanConvert()
        {
            return true;
        }

        /// <summary>
        /// Returns an empty string without any network call when the subclass supplies no URL or no
        /// file name; errors from CommonUtils.DownloadData propagate to the caller.
        /// </summary>
        public async Task<string> DownloadData()
        {
            string url, fileName;
            GetDownloadURLAndFileName(out url, out fileName);
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }

            m_localFilePath = await CommonUtils.DownloadData(url, fileName);
            if (!Path.Exists(m_localFilePath))
            {
                return string.Empty;
            }

            return m_localFilePath;
        }

        public bool Load(Document revitDoc)
        {
            if (string.IsNullOrEmpty(m_localFilePath) || !File.Exists(m_localFilePath))
            {
                return false;
            }

            // On failure an error dialog is shown and CreateModels is never called.
            if (!GetGeoLocationTransform(revitDoc))
            {
                AMessageDialog aMessageDialog = new AMessageDialog(Resources.ConversionFailedTitle, WeaveIconName.IconError,
                    Resources.ContextualDataComputeGeolocationFailed, false, true);
                aMessageDialog.ShowDialog();
                return false;
            }

            bool succeeded = false;
            var convertResult = CreateModels(revitDoc);
            switch (convertResult)
            {
                case ConvertResult.Succeeded:
                    {
                        AMessageDialog aMessageDialog = new AMessageDialog(Resources.ConversionSuccessTitle, WeaveIconName.IconInfo,
                            Resources.ConvertContextualDataSuccess, true, true);
                        aMessageDialog.ShowDialog();
                        succeeded = true;
                        break;
                    }
                // ModelTooFarAway returns false, and this method shows no dialog for it.
                case ConvertResult.ModelTooFarAway:
                    break;
                case ConvertResult.CreateModelFailed:
                default:
                    {
                        AMessageDialog aMessageDialog = new AMessageDialog(Resources.ConversionFailedTitle, WeaveIconName.IconError,
                            Resources.ConvertContextualDataFailed, false, true);
                        aMessageDialog.ShowDialog();
                        break;
                    }
            }

            // The downloaded file is deleted after any model creation outcome unless the
            // PreserveOrderedContexualData debug flag is set.
            bool isDebugMode = Application.IsDebugModeSet("PreserveOrderedContexualData");
            if (!isDebugMode)
            {
                File.Delete(m_localFilePath);
            }

            return succeeded;
        }

        /// <summary>
        /// Returns false when the geolocation service is unavailable or throws a
        /// GeolocationException; other exceptions propagate.
        /// </summary>
        public bool GetGeoLocationTransform(Document revitDoc)
        {
            bool success = true;
            m_geoTransform = new Transform();
            try
            {
                string revitGeoCoordinateString = string.Empty;
                if (revitDoc.SiteLocation.IsGeolocated())
                    revitGeoCoordinateString = revitDoc.SiteLocation.GetGeolocationBase().GetJson();


                // Without a geolocation on either side, the transform is only a meter-to-internal
                // scale, so a point at (10, 0, 0) meters maps to about (32.81, 0, 0) feet with no
                // offset or rotation.
                if (string.IsNullOrEmpty(revitGeoCoordinateString) ||
                    string.IsNullOrEmpty(m_geolocationJSONString))
                {
                    // CAO's unit is meter.
                    m_geoTransform = m_geoTransform.ScaleBasis(CommonUtils.MetersToRevit());
                }
                else
                {
                    var geoTransformProvider = revitDoc.Application.GetInternalExtendedApiService<GeoTransformsProvider>();

                    if (geoTransformProvider is not null)
                    {
                        // CAO's location to revit model.
                        // CAO's unit is meter.
                        m_geoTransform = geoTransformProvider.CalculateGeolocationToGeolocationTransform(revitDoc,
                            m_geolocationJSONString, revitGeoCoordinateString, TransformationType.TransformToEastNorthUp);

                        Transform projectLocationTransformation = revitDoc.ActiveProjectLocation.GetTotalTransform();
                        // Points are mapped first by the geolocation transform and then by the
                        // active project location's total transform.
                        m_geoTransform = projectLocationTransformation.Multiply(m_geoTransform);
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (GeolocationException)
            {
                success = false;
            }

            return success;
        }
    }
}
