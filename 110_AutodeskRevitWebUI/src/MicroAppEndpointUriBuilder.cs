using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.WebUI
{
   /// <summary>
   /// Base class for building a connection URI to a MicroApp on the context of the cloud issuing the request.
   /// The base URIs for the target MicroServices are resolved based on the Configuration Service,
   /// while some common queryParams are added based on the local runtime environment.
   /// </summary>
   public class MicroAppEndpointUriBuilder
   {
      /// <summary>
      /// Name passed to the cloud configuration provider to look up this app's base endpoint.
      /// </summary>
      protected string ServiceEndpointName { get; }

      /// <summary>
      /// Token substitution dictionary. Tokens are formatted as {TokenName} in the URI template.
      /// These are replaced with actual values during URI building.
      /// Handy for things like the account ID in AEC Data Management URIs.
      /// </summary>
      Dictionary<string, string> TokenMap { get; set; } = new Dictionary<string, string>();

      /// <summary>
      /// When true, GetPath replaces the base URI's path; when false, it is appended after a slash.
      /// </summary>
      protected bool CompletelyReplacePath { get; set; } = false;

      public MicroAppEndpointUriBuilder(string serviceEndpointName)
      {
         ServiceEndpointName = serviceEndpointName;
      }

      /// <summary>
      /// Generates a fully formed URI to direct a WebUI to a hosted MicroApp. The BaseUri is sourced from the Cloud Configuration Service.
      /// </summary>
      /// <param name="application">an instance of the current Revit application</param>
      public async Task<(string fullUriString, string baseUriString)> GetCloudConfiguredUriAsync(Application application)
      {
         // Environment and region are read fresh on each call rather than cached here.
         var hostEnv = ServiceUtils.GetActiveEnvironment();
         var region = ServiceUtils.GetActiveRegion();

         var baseUriString = await GetEndpointFromServerAsync(application, region);
         if (string.IsNullOrEmpty(baseUriString))
         {
            baseUriString = GetBaseUri(hostEnv, region);
         }

         // A null or empty endpoint with no fallback base URI gives a null full URI, while the base value
         // is still returned.
         var fullUriString = string.IsNullOrEmpty(baseUriString) ?
            null :
            BuildUri(baseUriString, application, hostEnv);
         return (fullUriString, baseUriString);
      }

      /// <summary>
      /// Returns the Microservice Base Uri. 
      /// Serves as backup in cases where the cloud based lookup of endpoints fails (and there is a local version of a service to point to)
      /// </summary>
      /// <param name="hostEnv">which environment (PRD/STG/DEV)</param>
      /// <param name="region">China, USA, GLOBAL, etc.</param>
      protected virtual string GetBaseUri(OuiHostEnv hostEnv, string region)
      {
         // Default has no fallback; subclasses that have a local service may return one.
         return null;
      }

      /// <summary>
      /// Returns the URI path component needed for a given MicroApp.
      /// If this is being built for the embedded web browser, this will be appended to any path component retrieved from the CCS
      /// </summary>
      /// <param name="application">the Revit Application instance</param>
      protected virtual string GetPath(Application application)
      {
         return string.Empty;
      }

      /// <summary>
      /// Returns the Uri query param component needed for a given MicroApp.
      /// If this is being appended to a URL string, any runtime information should be formatted using invariant culture to ensure
      /// URIs compatible with typical global conventions
      /// </summary>
      protected virtual string GetQueryParams(Autodesk.Revit.ApplicationServices.Application application, OuiHostEnv hostEnv)
      {
         return string.Empty;
      }

      /// <summary>
      /// Registers a token for substitution during URI building.
      /// Tokens in the format {TokenName} will be replaced with the registered value.
      /// </summary>
      /// <param name="token">The token name without braces (e.g., "AccountIdGuid")</param>
      /// <param name="value">The value to replace the token with</param>
      protected void RegisterToken(string token, string value)
      {
         TokenMap[token] = value;
      }

      /// <summary>
      /// Replaces all registered tokens in the given string with their values.
      /// Tokens are formatted as {TokenName} and replaced with the corresponding registered value.
      /// </summary>
      /// <param name="str">The string containing tokens to replace</param>
      /// <returns>The string with all tokens replaced, or the original string if no tokens match</returns>
      private string ReplaceTokens(string str)
      {
         // Returns the input unchanged when there is nothing to substitute or no tokens are
         // registered.
         if (string.IsNullOrEmpty(str) || TokenMap.Count == 0)
         {
            return str;
         }

         foreach (var (token, tokenValue) in TokenMap)
         {
            var originalStr = str;
            // With token "AccountIdGuid" and value "abc", "x/{AccountIdGuid}/y" becomes "x/abc/y";
            // every occurrence is replaced.
            str = str.Replace($"{{{token}}}", tokenValue);

            // string.Replace returns the same instance when nothing matched, which is how an
            // unused token is detected.
            if (ReferenceEquals(str,originalStr))
            {
               var msg = $"No replacement made for token: {token}";
               Application.PostInHouseDbgWarn(msg, "Sam Carter", "01/26/2026");
            }
         }

         return str;
      }

      /// <summary>
      /// Combines URIComponent classes from a variety of sources to return a fully formatted URI with Uri query parameters
      /// </summary>
      /// <param name="baseUri">the root uri for a microservice</param>
      /// <param name="application">the Revit Application instance</param>
      /// <param name="hostEnv">which environment (PRD/STG/DEV)</param>
      protected string BuildUri(string baseUri, Application application, OuiHostEnv hostEnv)
      {
         try
         {
            // Check for and replace any tokens with runtime values
            var replacedUriString = ReplaceTokens(baseUri);

            // Tokens must be replaced first, since braces left in the string would reach
            // UriBuilder.
            var uriBuilder = new UriBuilder(replacedUriString);
            var pathComponentString = GetPath(application);

            if (!string.IsNullOrEmpty(pathComponentString))
            {
               if (CompletelyReplacePath)
               {
                  uriBuilder.Path = pathComponentString;
               }
               else
               {
                  var basePath = uriBuilder.Path;
                  // A trailing "/" of the base path is dropped first, so "/" + "app" gives "/app"
                  // and "/api/" + "app" gives "/api/app".
                  uriBuilder.Path = string.IsNullOrEmpty(basePath) ? pathComponentString : basePath.TrimEnd('/') + "/" + pathComponentString;
               }
            }

            // Order is existing query, then host parameters, then subclass parameters; blank parts
            // are dropped so no stray "&" appears.
            var queryParams = new[] { uriBuilder.Query, 
                                        Autodesk.Revit.DB.ADPInformation.URLQueryParams(), 
                                        GetQueryParams(application,hostEnv) };
            // Assigning Query adds the leading "?" itself, so the parts are joined without one.
            uriBuilder.Query = string.Join('&', queryParams.Where(s => !string.IsNullOrWhiteSpace(s)));

            return uriBuilder.ToString();
         }
         catch (Exception ex) when (ex is UriFormatException || ex is ArgumentNullException)
         {
            // Only malformed or null URIs are caught and reported as null; any other exception
            // propagates to the caller.
            Application.PostInHouseDbgWarn($"invalid URI {baseUri}: {ex.Message}", "Sam Carter", "01/26/2026");
            return null;
         }
      }

      /// <summary>
      /// Returns the Base MicroService Uri from the cloud endpoint defined by the CCS.
      /// </summary>
      async private Task<string> GetEndpointFromServerAsync(Application application, string region)
      {
         var cloudConfigurationProvider = ServiceUtils.GetCloudConfigurationProvider(application);

         if (cloudConfigurationProvider == null)
         {
            return null;
         }

         // ConfigureAwait(false) lets the rest of the method run off the caller's context.
         var baseUri = await cloudConfigurationProvider.GetMicroAppEndpointAsync(ServiceEndpointName, region).ConfigureAwait(false);

         return baseUri;
      }
   }
}
