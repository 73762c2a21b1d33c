/*
 * Decides at Revit startup whether to prompt the user to update their online profile, and lets a
 * Revit command open the profile dialog on demand. The work runs only when the feature flag is on
 * and the session is not a FedRAMP environment. Once the application has initialized, the code
 * checks for an identity file and for network reachability. It then compares the saved
 * last-modified dates and dismissal timing against 60- and 365-day thresholds, and queries a
 * GraphQL profile service when those thresholds call for it. UIControlApp is set in OnStartup and
 * the cloud provider is captured on initialization; the static fetch methods write to the journal
 * through UIControlApp, so they need OnStartup to have run first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.CloudConfiguration;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AddInJournalClient;
using UIFrameworkServices;
using System.Windows.Threading;
using System.IO;


namespace CommonAdditionalUI
{
   public class App : IExternalApplication
   {
      /// <summary>
      /// Set only on the feature-enabled path in OnStartup; otherwise it stays null.
      /// </summary>
      public static string Language { get; protected set; }
      /// <summary>
      /// Assigned first in OnStartup. The static methods here read it without a null check, while
      /// ProfileErrorDlg and ProfileMFEHelper guard against null.
      /// </summary>
      public static UIControlledApplication UIControlApp
      {
         get;
         private set;
      }

      /// <summary>
      /// Cached FedRAMP result. Null means not yet known, and it stays null if the web services
      /// instance could not be obtained, so a later call checks again.
      /// </summary>
      private bool? isFedRampEnabled = null;

      private const string UpdateAutodeskProfileFeatureName = "UpdateAutodeskProfile";

      /// <summary>
      /// Captured in AppInitializedHandler. It stays null if that handler has not run or the sender
      /// is not an Application, and the server query then uses the default profile URL.
      /// </summary>
      private static ICloudConfigurationProvider _cloudConfigurationProvider;
      public static string GetCurrentUsersAddinsDataFolderPath()
      {
         return UIControlApp.ControlledApplication.CurrentUsersAddinsDataFolderPath;
      }

      /// <summary>
      /// Returns the cached answer when there is one. An exception caches false, so the check is
      /// not retried; a null instance returns false without caching.
      /// </summary>
      internal bool IsFederalEnvironment()
      {
         if (isFedRampEnabled != null)
            return isFedRampEnabled.Value;
         try {
            var instance = AdWebServicesBase.GetInstance();
            if (instance != null)
               isFedRampEnabled = instance.Environment == AdWebServicesEnvironment.PROD_FedRAMP_Cloud;
         }
         catch (Exception ex) {
            isFedRampEnabled = false;
            JournalService.outputComment("IsFederalEnvironment failed due to " + ex.Message);
         }
         return isFedRampEnabled ?? false;
      }
      public Result OnStartup(UIControlledApplication uiApp)
      {
         // Stored before anything else because the FedRAMP check's callees, the dialogs and the
         // profile helper may all read UIControlApp.
         UIControlApp = uiApp;

         //test if feature of DarkSite is enabled
         bool isEnabled = DarkSiteSettings.GetInstance().IsFeatureEnabled(UpdateAutodeskProfileFeatureName);
         // When this is false, no handler and no command binding are registered, yet the method
         // still returns Succeeded so the add-in loads normally.
         if (isEnabled && !IsFederalEnvironment())
         {
            Language = UserInterfaceUtility.Framework.Locale.LocaleHelper.convertLanguage(uiApp.ControlledApplication.Language.ToString());

            uiApp.ControlledApplication.ApplicationInitialized += AppInitializedHandler;

            // Binds to an existing Revit command by its id, so running that command now goes
            // through OnProfileMFEExecute.
            AddInCommandBinding binding = uiApp.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_DEBUG_DISPLAY_PROFILE_DIALOG"));
            binding.Executed += new EventHandler<Autodesk.Revit.UI.Events.ExecutedEventArgs>(OnProfileMFEExecute);
            binding.CanExecute += new EventHandler<Autodesk.Revit.UI.Events.CanExecuteEventArgs>(CanProfileMFEExecute);
         }return Result.Succeeded;
      }
      public Result OnShutdown(UIControlledApplication uiApp)
      {
         // Removing a handler that was never added does nothing, so this is fine when the feature
         // path was skipped at startup.
         uiApp.ControlledApplication.ApplicationInitialized -= AppInitializedHandler;

         return Result.Succeeded;
      }

      /// <summary>
      /// Runs once Revit has initialized. It decides whether to show the profile dialog
      /// immediately, and it writes any failure to the journal instead of letting it escape into
      /// Revit.
      /// </summary>
      private void AppInitializedHandler(object sender, Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs evtArgs)
      {
         try {
            // Obtains ICloudConfigurationProvider for cloud config reads
            _cloudConfigurationProvider = (sender as Autodesk.Revit.ApplicationServices.Application)
               ?.GetInternalExtendedApiService<ICloudConfigurationProvider>();

            bool showDlg = false;
            // The identity file is looked for next to the running executable, not in the user's
            // data folder.
            var path = AppDomain.CurrentDomain.BaseDirectory;
            // Identity.ini with User ID will be generated after Single Sign On
            string tokenPath = Path.Combine(path, "Identity.ini");
            // Both checks must pass before any profile work starts: the identity file must exist
            // and the profile host must answer with a success status.
            if (File.Exists(tokenPath) && IsNetworkAvailable())
               showDlg = Task.Run(async () =>
               {
                  bool _showDlg = (await RunProfileFetch());
                  return _showDlg;
               }).GetAwaiter().GetResult();

            // The dialog is shown on the handler's own thread, only after the fetch has returned.
            if (showDlg)
               ProfileMFEDlg.ShowDlg();
         }
         catch (Exception ex) {
            // Any exception from the fetch, including a null web services instance, ends up here;
            // the dialog is then not shown.
            UIControlApp.ControlledApplication.WriteJournalComment("Exception in RunProfileFetch: " + ex.Message, false);
         }
      }

      /// <summary>
      /// Returns true when the dialog should be shown. With no saved profile file, the server is
      /// asked directly. Otherwise the saved DismissDuration picks either the 60-day or the 365-day
      /// rule, and the server is consulted only once that period has passed.
      /// </summary>
      private async Task<bool> RunProfileFetch()
      {
         bool showDlg = false;
         bool isLoggedIn = AdWebServicesBase.GetInstance().IsLoggedIn();
         // logged in
         if (isLoggedIn) {
            string currentVersion = AutoNameService.getProductReleaseSubNumber();

            // Locate profile file
            string userDataFile = ProfileMFEHelper.GetProfileFilePath();
            // All date comparisons here use UTC now.
            DateTime currentTime = DateTime.UtcNow;
            if (!System.IO.File.Exists(userDataFile)) {
               try {
                  var result = await GetLastModifiedDateStrFromServerAsync();
                  if (result.IsSuccess) {
                     DateTime industryLastModifiedDate, roleLastModifiedDate;
                     // A missing or blank server value becomes DateTime.MinValue. An unparsable
                     // one throws and is caught below.
                     App.ConvertLastModifiedDateTimeFromStr(result.IndustryLastModifiedStr, result.RoleLastModifiedStr, out industryLastModifiedDate, out roleLastModifiedDate);

                     // Save them to profile
                     ProfileMFEHelper.Instance.Profile.IndustryLastModifiedDate = industryLastModifiedDate;
                     ProfileMFEHelper.Instance.Profile.RoleLastModifiedDate = roleLastModifiedDate;

                     // A date counts as stale once 365 days have passed. MinValue plus 365 days is
                     // in year 2, so a missing server date always triggers the dialog; a date 100
                     // days old does not.
                     bool indusModified = (currentTime >= industryLastModifiedDate.AddDays(ProfileMFEHelper.lastModified365Days));
                     bool roleModified = (currentTime >= roleLastModifiedDate.AddDays(ProfileMFEHelper.lastModified365Days));
                     if (indusModified || roleModified) {
                        showDlg = true;
                     }
                     else {
                        // The profile file is written only when no prompt is needed. When the
                        // dialog is requested, the new dates stay in memory only.
                        ProfileMFEHelper.Instance.SaveProfile();
                     }
                  }
               } catch (Exception ex) {
                  // On failure showDlg stays false and no file is written, so the next startup
                  // takes this no-file branch again.
                  UIControlApp.ControlledApplication.WriteJournalComment("Exception in GetLastModifiedDateStrFromServerAsync: " + ex.Message, false);
               }
            }
            // customer has dismissed the dialog before and show dialog when
            // last show time is greater than 60 days and if industry or lastmodified date are success
            else {
               // DismissDuration must equal one of the two exact TimeSpans; any other value
               // matches neither branch and never prompts.
               if (ProfileMFEHelper.Instance.Profile.DismissDuration == TimeSpan.FromDays(ProfileMFEHelper.dismissDuration60Days)) {
                  var dismissDate = ProfileMFEHelper.Instance.Profile.LastDismissedDate;
                  // Strict comparison on fractional days: a dismissal exactly 60.0 days ago does
                  // not qualify, while one 60.5 days ago does.
                  if ((currentTime - dismissDate).TotalDays > ProfileMFEHelper.dismissDuration60Days) {
                     // Update profile data from unified profile MFE API
                     try {
                        showDlg = await GetShowDlgLastModifiedDateAsync();
                     } catch (Exception ex) {
                        UIControlApp.ControlledApplication.WriteJournalComment("Exception in GetShowDlgLastModifiedDateAsync: " + ex.Message, false);
                     }
                  }
               }
               else if (ProfileMFEHelper.Instance.Profile.DismissDuration == TimeSpan.FromDays(ProfileMFEHelper.dismissDuration365Days)) {
                  var dismissDate = ProfileMFEHelper.Instance.Profile.LastDismissedDate;
                  // Unlike the 60-day branch, this uses >=, so exactly 365 days after dismissal
                  // already qualifies.
                  if (currentTime >= dismissDate.AddDays(ProfileMFEHelper.dismissDuration365Days)) {
                     // Update profile data from unified profile MFE API
                     try {
                        showDlg = await GetShowDlgLastModifiedDateAsync();
                     } catch (Exception ex) {
                        UIControlApp.ControlledApplication.WriteJournalComment("Exception in GetShowDlgLastModifiedDateAsync: " + ex.Message, false);
                     }
                  }
               }
            }
         }
         return showDlg;
      }

      /// <summary>
      /// Checks the saved dates first and calls the server only when at least one is at least 365
      /// days old, so a recent profile costs no network request. The server's fresher dates then
      /// decide the result.
      /// </summary>
      public static async Task<bool> GetShowDlgLastModifiedDateAsync()
      {
         bool showDlg = false;
         DateTime currentTime = DateTime.UtcNow;

         // Fetch profile data from the saved profile
         DateTime industryLastModifiedDate = ProfileMFEHelper.Instance.Profile.IndustryLastModifiedDate;
         DateTime roleLastModifiedDate = ProfileMFEHelper.Instance.Profile.RoleLastModifiedDate;
         // Example: a saved role date 400 days old makes roleModified true and leads to the server
         // query.
         bool indusModified = currentTime >= industryLastModifiedDate.AddDays(ProfileMFEHelper.lastModified365Days);
         bool roleModified = currentTime >= roleLastModifiedDate.AddDays(ProfileMFEHelper.lastModified365Days);

         if (indusModified || roleModified) {
            // Update profile data from unified profile MFE API
            try {
               var result = await GetLastModifiedDateStrFromServerAsync();

               if (result.IsSuccess) {
                  DateTime industryLastModified, roleLastModified;
                  App.ConvertLastModifiedDateTimeFromStr(result.IndustryLastModifiedStr, result.RoleLastModifiedStr, out industryLastModified, out roleLastModified);

                  // Save them to profile
                  ProfileMFEHelper.Instance.Profile.IndustryLastModifiedDate = industryLastModified;
                  ProfileMFEHelper.Instance.Profile.RoleLastModifiedDate = roleLastModified;

                  indusModified = (currentTime >= industryLastModified.AddDays(ProfileMFEHelper.lastModified365Days));
                  roleModified = (currentTime >= roleLastModified.AddDays(ProfileMFEHelper.lastModified365Days));
                  // If the server still reports stale dates, the dialog is shown. If the profile
                  // was updated elsewhere, the fresher dates are saved and no prompt appears.
                  if (indusModified || roleModified) {
                     showDlg = true;
                  }
                  else {
                     ProfileMFEHelper.Instance.SaveProfile();
                  }
               }
            } catch (Exception ex) {
               // On failure the result is false and the saved dates are unchanged, so the same
               // stale condition is tested again next time.
               UIControlApp.ControlledApplication.WriteJournalComment("Exception in GetLastModifiedDateStrFromServerAsync: " + ex.Message, false);
            }
         }
         return showDlg;
      }

      /// <summary>
      /// IsSuccess is true only when a success response body was parsed. Either date string may
      /// still be null if its key was absent. ErrorMessage is filled only when a non-success
      /// response body could be read.
      /// </summary>
      public class LastModifiedResult
      {
         public string IndustryLastModifiedStr { get; set; }
         public string RoleLastModifiedStr { get; set; }
         public string ErrorMessage { get; set; }
         public bool IsSuccess { get; set; }
      }

      /// <summary>
      /// Posts a GraphQL profile query for the current user and pulls out the two last-modified
      /// strings. Every failure is written to the journal instead of thrown, and the caller sees it
      /// only as IsSuccess being false.
      /// </summary>
      public static async Task<LastModifiedResult> GetLastModifiedDateStrFromServerAsync()
      {
         // Resolve Profile URL from cloud configuration (falls back to defaults on failure)
         string profileUrl = null;
            
         // The provider is null when the initialization handler has not captured it.
         if (_cloudConfigurationProvider != null) {
            try {
               // ConfigureAwait(false) lets the rest of the method continue on a pool thread
               // instead of the caller's context.
               profileUrl = await _cloudConfigurationProvider.GetProfileOriginAsync().ConfigureAwait(false);
            } catch (Exception ex) {
               UIControlApp.ControlledApplication.WriteJournalComment($"Failed to read Profile URL from cloud config: {ex.Message}. Using defaults.", false);
            }
         } else {
            UIControlApp.ControlledApplication.WriteJournalComment("CloudConfigurationProvider is null. Using default Profile URL.", false);
         }

         AdWebServicesBase instance = AdWebServicesBase.GetInstance();

         // Both a failed read and an empty configured origin fall back to a fixed endpoint, which
         // is chosen by whether the staging server is in use.
         if (string.IsNullOrEmpty(profileUrl))
            profileUrl = (instance != null && instance.IsUsingStagingServer())
               ? "https://developer-stg.api.autodesk.com/unifieduserprofile"
               : "https://developer.api.autodesk.com/unifieduserprofile";
         // IsSuccess defaults to false, so every early-failure path returns an unsuccessful
         // result.
         LastModifiedResult result = new LastModifiedResult();

         // Get the User ID and OAuth2 Access Token from ADPSDK
         string userID = null;
         string accessToken = null;
         // Without a web services instance, the user id and token stay null and the request is
         // still sent with them.
         if (instance != null) {
            userID = instance.GetUserId();
            accessToken = instance.GetOAuth2AccessToken();
         }

         // Create GraphQL query
         var query = new
         {
            query = @"query GetUserProfile($filter: UserProfileInput!) {
                userProfile(filter: $filter) {
                    userId
                    userName
                    personalInfo {
                      professionalInfo {
                        additionalProfessionalInfo {
                          roleId
                          roleLastModified
                          industryLastModified
                        }
                      }
                    }
                }
            }
            ",
            // Pass userId in the filter
            variables = new
            {
               filter = new
               {
                  userId = userID
               }
            }
         };

         // Execute the GraphQL query
         var httpClient = new HttpClient();
         // Serializes the anonymous object into the standard GraphQL body of "query" plus
         // "variables.filter.userId".
         var content = new StringContent(JsonConvert.SerializeObject(query), System.Text.Encoding.UTF8, "application/json");
         // The OAuth2 token is sent as a Bearer credential.
         httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
         try {
            HttpResponseMessage httpResponse = await httpClient.PostAsync(profileUrl, content);
            if (httpResponse.IsSuccessStatusCode) {
               //Read the response content
               try {
                  var responseContent = await httpResponse.Content.ReadAsStringAsync();
                  string responseContentString = responseContent;

                  //Deserialize to JObject
                  var jObject = JsonConvert.DeserializeObject<JObject>(responseContentString);

                  UIControlApp.ControlledApplication.WriteJournalComment("UserProfile:", false);
                  UIControlApp.ControlledApplication.WriteJournalComment(responseContentString, false);

                  // The keys are found by a recursive search anywhere in the response, so the
                  // exact nesting of the query is not depended on.
                  result.IndustryLastModifiedStr = FindValueByKey(jObject, "industryLastModified");
                  result.RoleLastModifiedStr = FindValueByKey(jObject, "roleLastModified");
                  // Success is set even when both keys are missing. The null strings then become
                  // MinValue and count as stale.
                  result.IsSuccess = true;
               } catch (Exception ex) {
                  UIControlApp.ControlledApplication.WriteJournalComment("Exception in ReadAsStringAsync: " + ex.Message, false);
               }
            }
            else {
               // Non-success status: the code and body are journaled, and IsSuccess stays false.
               UIControlApp.ControlledApplication.WriteJournalComment($"Error: {httpResponse.StatusCode}", false);
               try {
                  var errorContent = await httpResponse.Content.ReadAsStringAsync();
                  string errorContentString = errorContent;
                  UIControlApp.ControlledApplication.WriteJournalComment(errorContentString, false);
                  result.ErrorMessage = $"Error: {httpResponse.StatusCode} - {errorContentString}";
                  result.IsSuccess = false;
               } catch (Exception ex) {
                  UIControlApp.ControlledApplication.WriteJournalComment("Exception in ReadAsStringAsync: " + ex.Message, false);
               }
            }

         } catch (Exception ex) {
            // Transport failures such as DNS errors or timeouts land here, leaving the result
            // unsuccessful.
            UIControlApp.ControlledApplication.WriteJournalComment("Exception in PostAsync: " + ex.Message, false);
         }

         return result;
      }

      /// <summary>
      /// Parses with RoundtripKind, so a trailing Z yields a UTC DateTime that compares
      /// consistently with DateTime.UtcNow. Blank input becomes MinValue; malformed input throws
      /// FormatException to the caller.
      /// </summary>
      public static void ConvertLastModifiedDateTimeFromStr(string industryLastModifiedStr, string roleLastModifiedStr, out DateTime industryLastModified, out DateTime roleLastModified)
      {
         industryLastModified = string.IsNullOrWhiteSpace(industryLastModifiedStr) ? DateTime.MinValue : DateTime.Parse(industryLastModifiedStr, null, System.Globalization.DateTimeStyles.RoundtripKind);
         roleLastModified = string.IsNullOrWhiteSpace(roleLastModifiedStr) ? DateTime.MinValue : DateTime.Parse(roleLastModifiedStr, null, System.Globalization.DateTimeStyles.RoundtripKind);

         UIControlApp.ControlledApplication.WriteJournalComment($"industryLastModified: {industryLastModified}", false);
         UIControlApp.ControlledApplication.WriteJournalComment($"roleLastModified: {roleLastModified}", false);
      }

      /// <summary>
      /// Depth-first search that returns the ToString text of the first property named key, or
      /// null. A match that is an object or array would come back as its JSON text.
      /// </summary>
      public static string FindValueByKey(JToken token, string key)
      {
         if (token == null)
            return null;
         // Each property's name is checked before its value is searched, and each value is
         // searched fully before the next sibling. So a deep match inside an earlier property wins
         // over a shallow one later on.
         if (token.Type == JTokenType.Object) {
            var properties = token.Children<JProperty>();
            foreach (var property in properties) {
               if (property.Name == key) {
                  return property.Value.ToString();
               }
               var value = FindValueByKey(property.Value, key);
               if (value != null) {
                  return value;
               }
            }
         }
         else if (token.Type == JTokenType.Array) {
            // Array elements are searched in order, and the first non-null hit is returned.
            foreach (var item in token.Children()) {
               var value = FindValueByKey(item, key);
               if (value != null) {
                  return value;
               }
            }
         }
         // Scalars and subtrees with no match give null, which lets the parent continue with its
         // next sibling.
         return null;
      }

      /// <summary>
      /// The bound command is always enabled; reachability is checked only when it runs.
      /// </summary>
      private void CanProfileMFEExecute(object sender, CanExecuteEventArgs e)
      {
         e.CanExecute = true;
      }

      /// <summary>
      /// If the profile host cannot be reached, the error dialog is shown instead of the web-based
      /// profile dialog.
      /// </summary>
      private void OnProfileMFEExecute(object sender, ExecutedEventArgs e)
      {
         if (IsNetworkAvailable())
            ProfileMFEDlg.ShowDlg();
         else
            ProfileErrorDlg.ShowDlg();
      }

      /// <summary>
      /// Blocks the caller on .Result for a GET to the profile host. Only a success status counts
      /// as available; any exception, including a non-2xx status on redirects or a timeout, gives
      /// false.
      /// </summary>
      private static bool IsNetworkAvailable()
      {
         try {
            using (var httpClient = new HttpClient()) {
               using (var response = httpClient.GetAsync("https://mfe.profile.autodesk.com").Result) {
                  return response.IsSuccessStatusCode;
               }
            }
         }
         catch {
            return false;
         }
      }

   }
}
