/*
 * Implements the geolocation UI service that other add-ins reach through the extended API.
 * SetGeoCoordinateSystemAsync runs inside the add-in's API context. It makes sure the user is
 * logged in and shows GeolocationDialog under the invariant culture. On OK it writes the chosen
 * location into the active document's site location in one transaction, and it reports each
 * outcome with a toast. CreateBasicGeolocationAsync wraps it and returns the resulting geolocation
 * as JSON. Both methods read the static UIApplication and ApiContextAccessor set by
 * GeolocationUIApplication.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Geolocation;
using Autodesk.Revit.UI.Geolocation.Dialogs;
using Autodesk.Revit.UI.Geolocation.Hosts;
using Autodesk.Revit.UI.Geolocation.Properties;

namespace Autodesk.Revit.UI.Geolocation
{
    internal class GeolocationUIProvider : IGeolocationUIProvider
    {
        public async Task<Tuple<bool, string>> CreateBasicGeolocationAsync(GeolocationUIConfig uiConfig = null)
        {
            // The document is read before the dialog runs, so the JSON comes from whichever
            // document was active when the call began. Example: a cancelled or failed run returns
            // (false, ""), a successful one returns (true, json).
            Document document = GeolocationUIApplication.UIApplication.ActiveUIDocument.Document;
            if (!await SetGeoCoordinateSystemAsync(uiConfig))
            {
                return Tuple.Create(false, string.Empty);
            }

            return Tuple.Create(true, document.SiteLocation.GetGeolocationBase().GetJson());
        }

        /// <summary>
        /// Shared by every outcome in SetGeoCoordinateSystemAsync: errors use a long duration and
        /// the success message a short one.
        /// </summary>
        private static void ToastNotification(AToastNotificationIcon icon, string objName, string descr, AToastNotificationDuration mode)
        {
            AToastNotification notification = new AToastNotification();            
            notification.SetDuration(mode);
            notification.SetIconType(icon);
            notification.ObjectName = $"{objName}\n";
            notification.Description = descr;
            notification.Show();
        }

        internal bool isLoginValid()
        {
            AdWebServicesBase awsdkbase = AdWebServicesBase.GetInstance();
            // True only when the instance exists, the user is logged in and the login has not
            // expired.
            return awsdkbase != null && awsdkbase.IsLoggedIn() && !awsdkbase.IsLoginExpired();
        }

        public async Task<bool> SetGeoCoordinateSystemAsync(GeolocationUIConfig uiConfig)
        {
            UIApplication revitApp = GeolocationUIApplication.UIApplication;
            // The delegate receives its own UIApplication from the accessor; revitApp above is not
            // used inside it.
            bool result = await GeolocationUIApplication.ApiContextAccessor.ExecuteInApiContext(uiApp =>
            {
                // A single login attempt is made. If the login is still not valid afterwards, the
                // method returns false and no dialog is shown.
                if (!isLoginValid())
                {
                    //Clicking on the Create Draft Geolocation button on disclaimer page, should open the login tab
                    //if user is not logged-in or login is expired.
                    AdWebServicesBaseUI.GetInstance()?.Login();
                    if (!isLoginValid())
                    {
                        return false;
                    }
                }

                LocationSettings locationSettings;
                // Set a default thread culture to Invariant.
                using (new InvariantCultureScope())
                {
                    // Built inside the culture scope, so number formatting while the dialog is
                    // open does not depend on the user's region settings.
                    GeolocationDialog dialog = new GeolocationDialog(uiApp, uiConfig);
                    
                    // Dialog control may not initialized if we are checking for network connectivity. so move initialize process to dialog opened event
                    if (dialog.ShowDialog() != true)
                    {
                        //if not dismissed with error show toast notification
                        if (!string.IsNullOrEmpty(dialog.DismissErrorMessage))
                        {
                            // A result other than true covers both cancel and error dismissals.
                            // The toast appears only when the dialog recorded an error message, so
                            // a plain cancel returns false silently.
                            ToastNotification(AToastNotificationIcon.Error, Resources.ModelGeolocationSetFailure, $"{Resources.TryAgainLater}\n{dialog.DismissErrorMessage}", AToastNotificationDuration.Long);
                        }
                        return false;
                    }

                    // Dialog Returned with selection
                    locationSettings = dialog.LocationSettings;
                }

                try
                {
                    // The culture scope has already ended here, so the document write runs under
                    // the thread's previous culture.
                    Document revitDocument = uiApp.ActiveUIDocument.Document;

                    using (Transaction t = new Transaction(revitDocument))
                    {
                        // The transaction name comes from resources, so it is localized.
                        t.Start(Resources.CreateDraftGeolocationTransactionName);
                        // Set Site Location parameters.
                        // Create Geolocation and set LatitudeLongitudeElevation dataset
                        var error = revitDocument.SiteLocation.SetBasicGeolocationWithDatum(new GeographicalCoordinate(
                            locationSettings.Latitude, locationSettings.Longitude, locationSettings.Elevation), 
                            locationSettings.Rotation, locationSettings.ExtentLength, locationSettings.ExtentWidth,
                            locationSettings.DatumIdentifier, locationSettings.GeolocationName);

                        // On error the method returns before Commit, so the using block disposes
                        // the transaction without committing it.
                        if (error != GeolocationError.None)
                        {
                            ToastNotification(AToastNotificationIcon.Error, Resources.ModelGeolocationSetFailure, Resources.TryAgainLater, AToastNotificationDuration.Long);
                            return false;
                        }
                        t.Commit();
                    }
                    // The success toast is shown only after the commit has succeeded.
                    ToastNotification(AToastNotificationIcon.Info, Resources.ModelGeolocationSetSuccess, Resources.ModelGeolocationSetDetails, AToastNotificationDuration.Short);
                    return true;
                }
                catch (InvalidOperationException e)
                {
                    // Only InvalidOperationException is turned into a failure toast; any other
                    // exception leaves the delegate.
                    ToastNotification(AToastNotificationIcon.Error, Resources.ModelGeolocationSetFailure, $"{Resources.TryAgainLater}\n{e.Message}", AToastNotificationDuration.Long);
                    return false;
                }
            }
        );
            return result;
        }
    }
}
