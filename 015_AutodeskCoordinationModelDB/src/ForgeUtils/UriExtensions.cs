using System;

namespace Autodesk.CoordinationModelDB.ForgeUtils;

public static class UriExtensions
{
  /// <summary>
  /// Adds or updates a URI's any existing parameter with new parameter and returns new URI
  /// </summary>
  /// <param name="url">the original URL</param>
  /// <param name="paramName">Parameter name</param>
  /// <param name="paramValue">Value of the parameter</param>
  public static Uri AddOrUpdateParameter(this Uri url, string paramName, string paramValue)
  {
    var uriBuilder = new UriBuilder(url);
    var query = System.Web.HttpUtility.ParseQueryString(uriBuilder.Query);

    // An existing parameter is overwritten rather than repeated, so calling this twice with one
    // name leaves a single value.
    if (query.AllKeys.Contains(paramName))
    {
      query[paramName] = paramValue;
    }
    else
    {
      query.Add(paramName, paramValue);
    }

    // The collection from ParseQueryString URL-encodes names and values when turned back into a
    // string.
    uriBuilder.Query = query.ToString();

    return uriBuilder.Uri;
  }
}
