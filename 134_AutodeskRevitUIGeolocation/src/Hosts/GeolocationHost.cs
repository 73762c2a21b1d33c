/*
 * Exposes methods to the JavaScript of the geolocation web page, which calls them through the
 * browser's host-object bridge. SetupGeolocationHost creates one host per GeolocationDialog,
 * registers it under the name GeolocationHost and injects an embedded script once the browser is
 * ready. The page then calls back to validate coordinates, fetch an access token, look up and
 * transform datums, and finally dismiss the dialog with OK or cancel. dlgInvokeOk turns the page's
 * JSON into LocationSettings on the dialog before dismissing it. The dialog reference is dropped
 * when the dialog closes, which turns later dismiss calls into no-ops. The remaining classes are
 * the COM-visible data shapes passed across that bridge.
 */
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using AddInJournalClient;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Geolocation;
using Autodesk.Revit.DB.Geolocation.Utils;
using Autodesk.Revit.UI.Geolocation.Dialogs;
using Autodesk.Revit.UI.Geolocation.Properties;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;
using WindowsDispatcher = System.Windows.Threading.Dispatcher;
using WindowsDispatcherPriority = System.Windows.Threading.DispatcherPriority;

namespace Autodesk.Revit.UI.Geolocation.Hosts
{
    /// <summary>
    /// COM visibility with a dual interface is what lets the page script call these lower-case
    /// public methods by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class GeolocationHost
    {
        private GeolocationDialog _hostDialog;
        /// <summary>
        /// Static, so one cached token is shared by every host instance and reused until it is
        /// about to expire.
        /// </summary>
        private static ESRIToken _esriToken;
    
        public bool forceUseMap()
        {
            return true;
        }

        public bool isCloudSupported()
        {
            return true;
        }

        public static void SetupGeolocationHost(GeolocationDialog hostDialog, WebBrowserControl browserControl)
        {
            var geolocationHost = new GeolocationHost(hostDialog);

            // The host object is registered each time the control raises this event, always with
            // the same instance.
            browserControl.RegisterHostObjects += (_, e) =>
            {
                e.RegisterHostObject("GeolocationHost", geolocationHost);
            };

            // The script is added only when the browser becomes initialized, and it then runs on
            // every document created afterwards.
            browserControl.IsBrowserInitializedChanged += async(_, e) =>
            {
                if (!e.IsBrowserInitialized)
                {
                    return;
                }

                var script = GeolocationUIApplication.GetEmbeddedResourceStr("Autodesk.Revit.UI.Geolocation.Scripts.GeolocationHost.js");
                await browserControl.AddScriptToExecuteOnDocumentCreated(script);
            };
        }

        private GeolocationHost(GeolocationDialog hostDialog)
        {
            _hostDialog = hostDialog;
            // Clearing the reference on close makes dlgInvokeOk and DismissAsCancel return without
            // acting on a closed dialog.
            _hostDialog.Closed += (_, _) =>
            {
                _hostDialog = null;
            };
        }

        public void dlgInvokeCancel()
        {
            DismissAsCancel();
        }

        public void dlgInvokeOk(string mapSettings)
        {
            if (_hostDialog == null)
            {
                return;
            }
            // Dismiss the dialog and return true when a geolocation has been picked.
            try
            {
                // mapSettings is JSON shaped like BasicGeoDlgSettings. A null or unparseable
                // payload ends in a cancel dismissal with an error message, and the exception does
                // not reach the page.
                var geoDlgSettings = JsonConvert.DeserializeObject<BasicGeoDlgSettings>(mapSettings);
                if (geoDlgSettings?.ReferencePoint == null)
                {
                    DismissAsCancel(Properties.Resources.InvalidReferencePoint);
                    return;
                }

                // Length and width must both be strictly positive, so zero counts as invalid.
                if (geoDlgSettings.Extent == null || geoDlgSettings.Extent.Length <= 0 || geoDlgSettings.Extent.Width <= 0)
                {
                    DismissAsCancel(Resources.InvalidExtentLengthWidth);
                    return;
                }

                // The datum check runs last, after the reference point and the extent have been
                // validated.
                if (!TryGetDatumIdentifier(geoDlgSettings, out var datumIdentifier))
                {
                    DismissAsCancel(Properties.Resources.InvalidDatum);
                    return;
                }

                // Angles arrive in degrees and lengths in meters, and they are converted to Revit
                // internal units before the dialog stores them.
                LocationSettings locationSettings = new LocationSettings()
                {
                    Latitude = UnitUtils.ConvertToInternalUnits(geoDlgSettings.ReferencePoint.Latitude, UnitTypeId.Degrees),
                    Longitude = UnitUtils.ConvertToInternalUnits(geoDlgSettings.ReferencePoint.Longitude, UnitTypeId.Degrees),
                    Elevation =  UnitUtils.ConvertToInternalUnits(geoDlgSettings.ReferencePoint.Elevation, UnitTypeId.Meters),
                    Rotation = UnitUtils.ConvertToInternalUnits(geoDlgSettings.Rotation, UnitTypeId.Degrees),  // radians
                    GeolocationName = geoDlgSettings.GeolocationName??string.Empty,
                    DatumIdentifier = datumIdentifier
                };

                locationSettings.ExtentLength = UnitUtils.ConvertToInternalUnits(geoDlgSettings.Extent.Length, UnitTypeId.Meters);
                locationSettings.ExtentWidth = UnitUtils.ConvertToInternalUnits(geoDlgSettings.Extent.Width, UnitTypeId.Meters);
                // The settings are stored before the dismissal is queued, so the provider can read
                // them once the dialog returns true.
                _hostDialog.LocationSettings = locationSettings;
            }
            catch (System.Exception ex)
            {
                DismissAsCancel(ex.Message);
                return;
            }

            // The dismissal is queued on the dialog's dispatcher so that it runs on the dialog's
            // thread, wrapped in a journal event.
            _hostDialog.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                JournalWriter.WriteAsyncEvent("Geolocation-OK", () =>
                {
                    _hostDialog.Dismiss(true);
                });
            }));
        }

        private void DismissAsCancel(string dismissErrorMessage = null)
        {
            if (_hostDialog == null)
            {
                return;
            }
            // Like OK, cancel is queued on the dialog's dispatcher and journaled; the message
            // passed on is null for a plain cancel.
            _hostDialog.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                JournalWriter.WriteAsyncEvent("Geolocation-Cancel", ()=>
                {
                    _hostDialog.Dismiss(false, dismissErrorMessage);
                });
            }));
        }

        public void onMapLoaded()
        {
            // Records that the map has loaded in the journal; the callback itself does nothing.
            JournalWriter.WriteAsyncEvent("Geolocation-MapIsLoaded", () =>
            {
            });
        }

        public async Task<string> getESRIAccessToken()
        {
            // A missing or nearly expired token triggers a fresh query. If that query fails, the
            // cache and the result become null, and the next call tries again.
            if(_esriToken?.IsTokenExpired() ?? true)
            {
                _esriToken = await ESRIToken.QueryTokenAsync();
            }
            JournalWriter.WriteAsyncEvent("Geolocation-GetEsriToken", () =>
            {
            });
            return _esriToken?.AccessToken;
        }

        public LatLongData validateLatLong(string latlong, double minimumValueInDegree, double maximumValueInDegree)
        {
            return ValidateDegreeValue(latlong, minimumValueInDegree, maximumValueInDegree);
        }

        /// <summary>
        /// DegreeValue and DegreeValueFormat are filled even when the text does not parse. Example:
        /// text that parses to 95 with a range of -90 to 90 gives IsValid false and the range
        /// message. The bounds are compared with near-equality, so values at the limits pass.
        /// </summary>
        private static LatLongData ValidateDegreeValue(string value, double minimumValueInDegree, double maximumValueInDegree)
        {
            var latLongConverter = new LatLongConverter(value);
            var ret = new LatLongData()
            {
                DegreeValue = latLongConverter.ValueInDegrees,
                DegreeValueFormat = latLongConverter.FormattedValue
            };

            if (!latLongConverter.IsValid)
            {
                ret.IsValid = false;
                ret.ErrorMsg = Resources.EnterValidDegreeValue;
                return ret;
            }

            ret.IsValid = MathComparisonUtils.IsGreaterThanOrAlmostEqual(latLongConverter.ValueInDegrees, minimumValueInDegree) && MathComparisonUtils.IsLessThanOrAlmostEqual(latLongConverter.ValueInDegrees, maximumValueInDegree);
            if (!ret.IsValid)
            {
                ret.ErrorMsg = string.Format(Resources.EnterValueInRange, minimumValueInDegree, maximumValueInDegree);
            }

            return ret;
        }

        public void dlgInvokeHelp()
        {
            _hostDialog.ShowHelp();
        }

        public string getStepDescription(string step)
        {
            // Any step name other than the two below yields an empty string.
            switch (step)
            {
                case "Locate_Point" : return Resources.StepDescription_Locate_Point;
                case "Edit_Point": return Resources.StepDescription_Edit_Point;
                default:
                    return string.Empty;
            }
        } 
        
        public string getDefaultDatum(string countryCode)
        {
            // Returns JSON with datumName and datumEpsg for the country's default datum.
            var datumInfo = SDKUtils.GetDefaultDatumForCountry(countryCode);
            return JsonConvert.SerializeObject(new
            {
                datumName = datumInfo.DatumName,
                datumEpsg = datumInfo.DatumEpsg
            });
        }

        public string transformCoordinates(string sourceDatum, string targetDatum, string coordinateJson)
        {
            // A JSON null payload deserializes to null and is reported as an ArgumentException.
            // Otherwise the result is JSON with lower-case latitude, longitude and elevation.
            var coordinate = JsonConvert.DeserializeObject<GeoCoordinate>(coordinateJson);
            if (coordinate == null)
            {
                throw new System.ArgumentException(Properties.Resources.InvalidReferencePoint);
            }

            var transformed = SDKUtils.TransformCoordinates(sourceDatum, targetDatum, new GeographicCoordinateValues()
            {
                Latitude = coordinate.Latitude,
                Longitude = coordinate.Longitude,
                Elevation = coordinate.Elevation
            });

            return JsonConvert.SerializeObject(new
            {
                latitude = transformed.Latitude,
                longitude = transformed.Longitude,
                elevation = transformed.Elevation
            });
        }

        private static bool TryGetDatumIdentifier(BasicGeoDlgSettings settings, out string datumIdentifier)
        {
            datumIdentifier = settings?.Datum?.DatumName;
            // A non-empty datum name and an EPSG code above zero are both required. A missing
            // Datum object fails through the null checks.
            return !string.IsNullOrEmpty(datumIdentifier) && (settings?.Datum?.Epsg ?? 0) > 0;
        }

        public string getUnits()
        {
            // With no active UI application or document, the null document is passed on to
            // GetDefaultUnitString.
            var doc = GeolocationUIApplication.UIApplication?.ActiveUIDocument?.Document;
            return TypeConversions.GetDefaultUnitString(doc);
        }

        public string getLearnMoreLinks()
        {
            return "{}";
        }

        public bool showActionButtonOnLeft()
        {
            return true;
        }
    }

    /// <summary>
    /// The validation result that validateLatLong returns to the page; ErrorMsg is set only when
    /// IsValid is false.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class LatLongData
    {
        public double DegreeValue { get; set; }
        public string DegreeValueFormat { get; set; }
        public bool IsValid { get; set; }
        public string ErrorMsg { get; set; }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class GeoCoordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Elevation { get; set; }
    }

    /// <summary>
    /// dlgInvokeOk reads only Length and Width, which it treats as meters.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ExtentData
    {
        public GeoCoordinate CenterPoint { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        
        public string Units { get; set; } = string.Empty;
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class BasicGeoDlgSettings
    {
        public GeoCoordinate ReferencePoint { get; set; }
        public string GeolocationName { get; set; }
        public double Rotation { get; set; }
        public ExtentData Extent { get; set; }
        public DatumData Datum { get; set; }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DatumData
    {
        public string DatumName { get; set; }

        /// <summary>
        /// EPSG code of the datum; dlgInvokeOk requires it to be above zero.
        /// </summary>
        public int Epsg { get; set; }
    }
}
