/*
 * Derives API host names and base URIs from the current environment, which is staging when
 * Authenticator reports the staging server and production otherwise. Each property is recomputed
 * on every access, so a change in Authenticator's setting is reflected at once.
 */
using System;
using LightboxCore;

namespace Autodesk.CoordinationModelDB.ForgeUtils;

/// <summary>
/// Provides environment specific addresses.
/// </summary>
public static class ForgeAddresses
{
  /// <summary>
  ///  The current environment
  /// </summary>
  public static ServiceEnvironment Environment => Authenticator.Instance.IsUsingStagingServer()
    ? ServiceEnvironment.Staging
    : ServiceEnvironment.Production;

  /// <summary>
  /// Accepted shares the staging host; Production and any value not listed use the public host.
  /// </summary>
  public static string Host => Environment switch
  {
    ServiceEnvironment.Staging => "developer-stg.api.autodesk.com",
    ServiceEnvironment.Accepted => "developer-stg.api.autodesk.com",
    ServiceEnvironment.Development => "developer-dev.api.autodesk.com",
    _ => "developer.api.autodesk.com",
  };

  public static string BasePath => $"https://{Host}/";

  /// <summary>
  /// Model Derivative BasePath for the specified region.
  /// Valid inputs are US/EMEA/APAC
  /// Default input is US.
  /// </summary>
  public static Uri GetModelDerivativeBasePath(string region = "US")
  {
    // The comparison ignores case, so "emea" picks the eu path; any other value, including "US" or
    // null, gets the path with no region segment.
    if (string.Compare(region, "EMEA", true) == 0)
    {
      return new Uri($"https://{Host}/modelderivative/v2/regions/eu/designdata/");
    }
    else if (string.Compare(region, "APAC", true) == 0)
    {
      return new Uri($"https://{Host}/modelderivative/v2/regions/apac/designdata/");
    }
    else
    {
      return new Uri($"https://{Host}/modelderivative/v2/designdata/");
    }
  }

  /// <summary>
  /// Same result as GetModelDerivativeBasePath with its default region.
  /// </summary>
  public static Uri ModelDerivativeBasePath => new Uri($"https://{Host}/modelderivative/v2/designdata/");

  public static Uri FDXBasePath => new Uri($"https://{Host}/exchange/v1/");
}
