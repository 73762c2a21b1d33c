/*
 * Object exposed to the profile dialog's web page through COM, so page script can ask the dialog
 * to save or close, and can signal that loading has finished. On load it injects a script that
 * reads the page's visible text and calls back into saveHtmlContent, which writes the text inside
 * the working folder. The loading thread waits up to five seconds on an event that saveHtmlContent
 * always signals. Each constructor call replaces the static Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using AddInJournalClient;
using System.Threading;

namespace CommonAdditionalUI
{
   /// <summary>
   /// A class used for exposed Activities
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   [ComVisible(true)]
   public class ProfileHost
   {
      /// <summary>
      /// May be null; every call through it uses ?. and becomes a no-op without a dialog.
      /// </summary>
      private ProfileMFEDlg m_hostDlg;
      /// <summary>
      /// Points to the most recently constructed host.
      /// </summary>
      public static ProfileHost Instance { get; private set; }

      /// <summary>
      /// Starts unsignaled. It is Reset before each capture and Set by saveHtmlContent.
      /// </summary>
      private ManualResetEventSlim m_captureCompleteEvent = new ManualResetEventSlim(false);
      public ProfileHost(ProfileMFEDlg dlg)
      {
         SetHostDlg(dlg);
         Instance = this;
      }

      public void SetHostDlg(ProfileMFEDlg dlg)
      {
         m_hostDlg = dlg;
      }

      /// <summary>
      /// Forwards to the dialog's save; the argument is not read here.
      /// </summary>
      public void OnSave(object professionalInfo)
      {
         m_hostDlg?.SaveDialog();
      }

      public void OnClose()
      {
         m_hostDlg?.CloseDialog();
      }

      public class ProfessionalInfo
      {
         public string Company { get; set; }
         public string RoleId { get; set; }
         public string JobTitle { get; set; }
         public List<int> IndustryTaxonomyIds { get; set; }
      }


      /// <summary>
      /// Blocks the calling thread for 500 ms plus up to five seconds of capture wait.
      /// </summary>
      public void notifyPageLoaded()
      {
         JournalWriter.WriteAsyncEvent("ProfileMFEDlg page navigation completed.", delegate() {}, -1);
         Thread.Sleep(500);
         CaptureHtmlContent();
      }

      private void CaptureHtmlContent()
      {
         try {
            // Get the content as text
            string filePath = "ProfileMFE_Capture.txt";
            // Resolved against the process's current directory, which is also the folder
            // saveHtmlContent confines writes to.
            string fullFilePath = Path.Combine(Environment.CurrentDirectory, filePath);

            // Backslashes become forward slashes and single quotes are escaped so the path
            // survives inside a single-quoted JavaScript string; for example C:\a\b becomes
            // C:/a/b.
            string script = @"
               try {
                  var text = document.body.innerText;
                  ProfileHost.saveHtmlContent(text, '" + fullFilePath.Replace("\\", "/").Replace("'", "\\'") + @"');
               } catch(e) {
                  ProfileHost.logMessage('Text capture error: ' + e.message);
               }
            ";

            // Reset first so that a Set left over from an earlier capture cannot end this wait
            // early.
            m_captureCompleteEvent.Reset();
            m_hostDlg?.ExecuteJavaScriptOnBrowser(script);

            // Wait up to 5 seconds for save to complete
            if (!m_captureCompleteEvent.Wait(5000)) {
               // A timeout is only journaled; the injected script may still complete later.
               JournalWriter.WriteAsyncEvent("HTML capture timeout.", delegate() {}, -1);
            }
         }
         catch (Exception ex) {
            JournalWriter.WriteAsyncEvent("HTML capture error: " + ex.Message, delegate() {}, -1);
         }
      }

      public void logMessage(string message)
      {
         JournalWriter.WriteAsyncEvent("[JS Log] " + message, delegate() {}, -1);
      }

      /// <summary>
      /// Writes the captured text only after checking the target path, and always releases the
      /// waiting capture. Empty text writes nothing but still signals.
      /// </summary>
      public void saveHtmlContent(string htmlContent, string filePath)
      {
         try {
            if (!string.IsNullOrEmpty(htmlContent)) {
               string targetPath;
               // Rejects any path that resolves outside the current directory, for example one
               // containing "..".
               if (!TryResolveInsideFolder(filePath, Environment.CurrentDirectory, out targetPath)) {
                  JournalWriter.WriteAsyncEvent("Error saving HTML content: target path is outside the working folder.", delegate() {}, -1);
                  return;
               }
               File.WriteAllText(targetPath, htmlContent);
               JournalWriter.WriteAsyncEvent("HTML content saved.", delegate() {}, -1);
            }
         }
         catch (Exception ex) {
            JournalWriter.WriteAsyncEvent("Error saving HTML content: " + ex.Message, delegate() {}, -1);
         }
         finally {
            // Runs on every path, including the early return and exceptions, so CaptureHtmlContent
            // never waits the full five seconds needlessly.
            m_captureCompleteEvent.Set();
         }
      }

      /// <summary>
      /// The trailing separator stops C:\work from accepting C:\workother\x as a prefix match.
      /// GetFullPath resolves relative input against the base and collapses "..", and the
      /// comparison ignores case.
      /// </summary>
      private static bool TryResolveInsideFolder(string filePath, string baseFolder, out string fullPath)
      {
         string fullBase = Path.GetFullPath(baseFolder);
         if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            fullBase += Path.DirectorySeparatorChar;
         fullPath = Path.GetFullPath(filePath, fullBase);
         return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
      }

   }
}
