using System;
using System.Linq;
using System.IO;

namespace Autodesk.Revit.WebUI
{
   /// <summary>
   /// Web pages can either be served from the file system folder containing the HTML resource files
   /// or a microsite path link.
   /// </summary>
   public abstract class WebUIComponentBase
   {
      public abstract string Name
      {
         get;
      }

      /// <summary>
      /// Used only during construction to resolve BaseUri.
      /// </summary>
      private IWebUIConfigurationProvider ConfigurationProvider { get; set; }
      public virtual string BaseUri { get; set; }

      private void InitBaseUri()
      {
         // A virtual call made from the constructor, before a subclass constructor body runs.
         BaseUri = ConfigurationProvider.GetBaseUri();
      }

      public virtual string Version { get; } = "v1";

      public virtual string StartPage { get; } = "index.html";

      public virtual string QueryParams { get; } = string.Empty;

      public WebUIComponentBase()
      {
         ConfigurationProvider = new RevitWebUIConfigurationProvider();
         InitBaseUri();
      }

      public WebUIComponentBase(IWebUIConfigurationProvider configHelper)
      {
         ConfigurationProvider = configHelper;
         InitBaseUri();
      }

      public virtual string GetUri()
      {
         string urlLoc = string.Empty;

         Uri uriBase = null;
         // RelativeOrAbsolute accepts relative strings, which are handled as a folder with no URL
         // below.
         bool uriCreateSuccess = Uri.TryCreate(BaseUri, UriKind.RelativeOrAbsolute, out uriBase);
         if (uriCreateSuccess)
         {
            bool bIsLocalFile = false;
            bool bExtensionFound = false;
            bool bIsLocalFolder = false;

            try
            {
               bIsLocalFile = uriBase.IsFile;
               var leafSegment = uriBase.Segments.LastOrDefault();
               if (leafSegment != null)
               {
                  // The specified BaseUri points to an HTML file rather than a folder.
                  if (leafSegment.ToLower().EndsWith(".html") || leafSegment.ToLower().EndsWith(".htm"))
                  {
                     bExtensionFound = true;
                  }
               }
            }
            catch (InvalidOperationException)  // thrown for relative URIs, which do not support IsFile or Segments
            {
               bIsLocalFolder = true;
            }

            if (bExtensionFound)
            {
               // HTML file extension is present, just use the entire base uri.
               urlLoc = uriBase.AbsoluteUri;
            }
            else
            {
               if (bIsLocalFile)
               {
                  // Local folder does not end with backslash - this allows us to get past Uri
                  string directoryname = Path.GetDirectoryName(BaseUri);
                  // GetDirectoryName differs from the input for any normal path, so this branch
                  // fires mainly for root-like paths.
                  if (0 == string.Compare(directoryname, BaseUri, true))
                  {
                     urlLoc = new Uri(uriBase, StartPage).AbsoluteUri;
                  }
                  else
                  {
                     // Local folder ends with backslash - this allows us to concatenate fullpath + start page file
                     urlLoc = new Uri(new Uri(string.Format("{0}\\", BaseUri)), StartPage).AbsoluteUri;
                  }
               }
               else if(bIsLocalFolder) // relative URI: no url is calculated
               {
                  
               }
               else
               {
                  // uses the special microsite URI combination
                  urlLoc = new Uri(uriBase, string.Format("{0}/{1}/{2}", Name, Version, StartPage)).AbsoluteUri;
               }
            }

            // Only apply QueryParams when we actually have a URI to extend it.
            if (!string.IsNullOrEmpty(urlLoc))
            {
               var prospectiveQueryParams = QueryParams;
               if (!string.IsNullOrEmpty(prospectiveQueryParams))
               {
                  // Assigning Query replaces any query already in the URL rather than adding to
                  // it.
                  UriBuilder uriBuilder = new UriBuilder(urlLoc) { Query = prospectiveQueryParams };
                  urlLoc = uriBuilder.ToString();
               }
            }
         }

         return urlLoc;
      }
   }
}
