using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.WebUI.Properties;

namespace Autodesk.Revit.WebUI
{
   /// <summary>
   /// Generates an error HTML page that can be used when a WebUI browser control fails to connect.
   /// Implements IDisposable to ensure proper cleanup of temporary image files.
   /// </summary>
   public class WebUIBrowserErrorPage : IDisposable
   {
      private readonly string _targetUrl;
      private string _errorHtmlPath;
      private string _errorImagePath;
      private bool _disposed;

      /// <summary>
      /// Initializes a new instance of the WebUIBrowserErrorPage class.
      /// </summary>
      /// <param name="targetUrl">The URL that the browser was trying to connect to.</param>
      public WebUIBrowserErrorPage(string targetUrl)
      {
         // Null becomes empty so the script building below never dereferences null.
         _targetUrl = targetUrl ?? string.Empty;
      }

      /// <summary>
      /// Generates and returns the path to the error HTML file.
      /// Creates the file if it doesn't already exist.
      /// </summary>
      /// <returns>The absolute path to the generated error HTML file.</returns>
      public string GetErrorPageUrl()
      {
         // Also runs again after a failed HTML write, since that leaves the path empty; each run
         // makes new temp files.
         if (string.IsNullOrEmpty(_errorHtmlPath))
         {
            CreateErrorPage();
         }
         return _errorHtmlPath;
      }

      /// <summary>
      /// Creates the error page HTML file and extracts the embedded image resource.
      /// </summary>
      private void CreateErrorPage()
      {
         // Create temporary paths
         _errorHtmlPath = Path.Combine(Path.GetTempPath(), $"RevitWebUIError_{Guid.NewGuid()}.html");

         // Extract the embedded image resource
         try
         {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = "Autodesk.Revit.WebUI.Resources.WebUIError.png";

            using (var resourceStream = assembly.GetManifestResourceStream(resourceName))
            {
               if (resourceStream != null)
               {
                  // A random file name keeps concurrent pages from sharing or overwriting each
                  // other's image.
                  _errorImagePath = Path.Combine(Path.GetTempPath(), $"RevitWebUIError_{Guid.NewGuid()}.png");
                  using (var fileStream = File.Create(_errorImagePath))
                  {
                     resourceStream.CopyTo(fileStream);
                  }
               }
            }
         }
         catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
         {
            // If extraction fails, proceed without the image
            _errorImagePath = null;
         }

         // Generate HTML content
         var html = BuildErrorHtml();

         // Write HTML file
         try
         {
            // A failed write leaves an empty path, so callers get an empty URL and must treat it
            // as no error page.
            File.WriteAllText(_errorHtmlPath, html);
         }
         catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
         {
            //error in creating file. this seems unlikely.
            _errorHtmlPath = string.Empty;
         }
      }

      /// <summary>
      /// Builds the HTML content for the error page.
      /// </summary>
      private string BuildErrorHtml()
      {
         // Backslashes become forward slashes to form a file URL; without an image the markup is
         // omitted.
         var imageSrc = _errorImagePath != null
            ? $"<img src='file:///{_errorImagePath.Replace("\\", "/")}' alt='Error' />"
            : "";

         // Braces in the CSS and script are doubled because the page is an interpolated string.
         return $@"<!DOCTYPE html>
<html>
<head>
   <meta charset='utf-8'>
   <style>
      html, body {{ 
         margin: 0; 
         padding: 0; 
         width: 100%;
         height: 100%;
         overflow: hidden;
      }}
      body {{ 
         display: flex; 
         justify-content: center; 
         align-items: center; 
         background-color: #f0f0f0; 
      }}
      .container {{
         position: relative;
         width: 100%;
         height: 100%;
         display: flex;
         justify-content: center;
         align-items: center;
      }}
      img {{ 
         max-width: 100%; 
         max-height: 100%; 
         display: block;
      }}
      .overlay-title {{
         position: absolute;
         top: 20vh;
         left: 50%;
         transform: translateX(-50%);
         color: #1a1a1a;
         font-family: 'Segoe UI', Arial, sans-serif;
         font-size: 24px;
         font-weight: 600;
         text-align: center;
         text-shadow: 0 0 8px rgba(255, 255, 255, 0.9), 0 0 4px rgba(255, 255, 255, 0.8);
         max-width: 80%;
      }}
      .overlay-details {{
         position: absolute;
         bottom: 20vh;
         left: 50%;
         transform: translateX(-50%);
         color: #2d2d2d;
         font-family: 'Segoe UI', Arial, sans-serif;
         text-align: center;
         text-shadow: 0 0 6px rgba(255, 255, 255, 0.9), 0 0 3px rgba(255, 255, 255, 0.8);
         max-width: 70%;
      }}
      .overlay-details .line1 {{
         font-size: 16px;
         margin-bottom: 8px;
      }}
      .overlay-details .line2 {{
         font-size: 12px;
         margin-bottom: 20px;
      }}
      .refresh-button {{
         display: inline-block;
         padding: 10px 24px;
         background-color: #0078d4;
         color: white;
         font-family: 'Segoe UI', Arial, sans-serif;
         font-size: 14px;
         font-weight: 500;
         border: none;
         border-radius: 4px;
         cursor: pointer;
         text-decoration: none;
         box-shadow: 0 2px 4px rgba(0, 0, 0, 0.2);
         transition: background-color 0.2s;
      }}
      .refresh-button:hover {{
         background-color: #106ebe;
      }}
      .refresh-button:active {{
         background-color: #005a9e;
      }}
      .refresh-button:disabled {{
         background-color: #cccccc;
         cursor: not-allowed;
      }}
   </style>
   <script>
      let isRetrying = false;

      function refreshPage() {{
         if (isRetrying) return;

         isRetrying = true;

         const button = document.querySelector('.refresh-button');
         const originalText = button.textContent;
         button.disabled = true;
         button.textContent = '{Resources.String_WebUI_Connecting}';

         // Use fetch API to test if URL is accessible
         const timeoutDuration = 5000;
         const controller = new AbortController();
         const timeoutId = setTimeout(() => controller.abort(), timeoutDuration);

         fetch('{_targetUrl.Replace("'", "\\'")}', {{
            method: 'HEAD',
            mode: 'no-cors',
            signal: controller.signal
         }})
         .then(() => {{
            clearTimeout(timeoutId);
            // Success - navigate to the page
            window.location.href = '{_targetUrl.Replace("'", "\\'")}';
         }})
         .catch(() => {{
            clearTimeout(timeoutId);
            // Failed - stay on error page
            isRetrying = false;
            button.disabled = false;
            button.textContent = originalText;
         }});
      }}
   </script>
</head>
<body>
   <div class='container'>
      {imageSrc}
      <div class='overlay-title'>{Resources.String_WebUI_Error_Title}</div>
      <div class='overlay-details'>
         <div class='line1'>{Resources.String_WebUI_Error_Details1}</div>
         <div class='line2'>{Resources.String_WebUI_Error_Details2}</div>
         <button class='refresh-button' onclick='refreshPage();'>{Resources.String_WebUI_Refresh}</button>
      </div>
   </div>
</body>
</html>";
      }

      /// <summary>
      /// Disposes the temporary image file created for the error page.
      /// </summary>
      public void Dispose()
      {
         // Repeated Dispose calls do nothing.
         if (_disposed)
            return;

         // The image file written to temp is deleted here along with the HTML.
         CleanupTempFile(_errorHtmlPath);
         CleanupTempFile(_errorImagePath);

         _disposed = true;
      }

      /// <summary>
      /// Safely deletes a temporary file if it exists.
      /// </summary>
      /// <param name="path">The path to the file to delete.</param>
      private void CleanupTempFile(string path)
      {
         try
         {
            // Skips empty paths and files already gone; delete failures are ignored.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
               File.Delete(path);
            }
         }
         catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
         {

         }
      }
   }
}
