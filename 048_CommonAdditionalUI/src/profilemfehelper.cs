/*
 * Lazily created singleton that owns the UserProfileMFE state. On first access it loads the state
 * from an XML file under the roaming application data folder, and SaveProfile writes it back. The
 * day thresholds here drive App's prompt decisions. It also maps UI language codes to the locale
 * codes the profile service uses.
 */
using System.IO;
using System.Xml.Serialization;
using System;
using UIFrameworkServices;


namespace CommonAdditionalUI
{
   /// <summary>
   /// Helper class for ProfileMFE to save and load Revit version + profilemfe settings
   /// </summary>
   sealed class ProfileMFEHelper
   {
      /// <summary>
      /// App compares DismissDuration against TimeSpans built from these two values, so a saved
      /// duration must match one of them exactly.
      /// </summary>
      public static readonly int dismissDuration60Days = 60;
      public static readonly int dismissDuration365Days = 365;
      public static readonly int lastModified365Days = 365;

      private string mProfileFilePath = "";

      /// <summary>
      /// Keeps this default instance when the file is missing or fails to load; otherwise
      /// LoadProfile replaces it.
      /// </summary>
      public UserProfileMFE Profile { get; private set; } = new UserProfileMFE();

      private ProfileMFEHelper()
      {
         mProfileFilePath = GetProfileFilePath();
         LoadProfile();
         // Set after loading, so it reflects the running product rather than the file. It reaches
         // disk only on the next SaveProfile.
         Profile.RevitVersion = AutoNameService.getProductReleaseSubNumber();
      }

      public static ProfileMFEHelper Instance
      {
         get
         {
            if (mInstance == null) {
               mInstance = new ProfileMFEHelper();
            }
            return mInstance;
         }
      }

      /// <summary>
      /// FileMode.Create truncates any existing file. Failures are written to the journal and not
      /// thrown, so callers cannot tell whether the save succeeded.
      /// </summary>
      public void SaveProfile()
      {
         try {
            // If the profile folder does not exist, create it.
            string folder = Path.GetDirectoryName(mProfileFilePath);
            if (!Directory.Exists(folder)) {
               Directory.CreateDirectory(folder);
            }
            using (Stream stream = new FileStream(mProfileFilePath, FileMode.Create, FileAccess.Write)) {
               XmlSerializer mySerializer = new XmlSerializer(Profile.GetType());
               mySerializer.Serialize(stream, Profile);
            }
         }
         catch (System.Exception e) {
            // writing an exception message to the log
            App.UIControlApp?.ControlledApplication?.WriteJournalComment("Save user profile failed! Exception: " + e.Message, false);
         }
      }

      private void LoadProfile()
      {
         // With no file, the default profile is kept, and its DismissDuration defaults to 365
         // days.
         if (!File.Exists(mProfileFilePath)) {
            return;
         }

         try {
            using (Stream stream = new FileStream(mProfileFilePath, FileMode.Open, FileAccess.Read)) {
               XmlSerializer mySerializer = new XmlSerializer(Profile.GetType());
               // Replaces Profile as a whole; a malformed file throws before the assignment and
               // leaves the defaults.
               Profile = (UserProfileMFE) mySerializer.Deserialize(stream);
            }
         }
         catch (System.Exception e) {
            // writing an exception message to the log
            App.UIControlApp?.ControlledApplication?.WriteJournalComment("Load user profile failed! Exception: " + e.Message, false);
         }
      }

      /// <summary>
      /// Builds the path
      /// AppData\&lt;getAutodesk&gt;\&lt;getProductRootName&gt;\ProfileMFE\ProfileMFE.xml.
      /// </summary>
      public static string GetProfileFilePath()
      {
         string profileDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.IO.Path.Combine(AutoNameService.getAutodesk(), AutoNameService.getProductRootName()));
         profileDirectory = System.IO.Path.Combine(profileDirectory, System.IO.Path.Combine("ProfileMFE", "ProfileMFE.xml"));
         return profileDirectory;

      }

      /// <summary>
      /// Exact, case-sensitive match. The Chinese and Brazilian Portuguese codes become underscore
      /// forms such as zh_CN. en-gb, and any code not listed (including "DE"), map to "en".
      /// </summary>
      public static string ConvertLanguageToMFE(string language)
      {
         return language switch
         {
            "de" => "de",
            "es" => "es",
            "fr" => "fr",
            "it" => "it",
            "zh-hans" => "zh_CN",
            "zh-hant" => "zh_TW",
            "ja" => "ja",
            "ko" => "ko",
            "ru" => "ru",
            "cs" => "cs",
            "pl" => "pl",
            "pt-br" => "pt_BR",
            "en-gb" => "en",
            _ => "en"
         };
      }

      private static ProfileMFEHelper mInstance = null;
   }

}
