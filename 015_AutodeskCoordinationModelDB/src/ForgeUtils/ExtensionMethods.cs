using System;
using System.Security.Cryptography;
using System.Text;
using LightboxCore.Model;

namespace Autodesk.CoordinationModelDB.ForgeUtils;

/// <summary>
/// Extension Methods for the Lightbox APIs.
/// </summary>
public static class ExtensionMethods
{
  /// <summary>
  /// Only strings starting with "urn:", in any case, are encoded; anything else is returned
  /// unchanged on the assumption it is already encoded.
  /// </summary>
  /// <summary>The manifest's files worth downloading (see DerivativeManifestsUtils).</summary>
  public static System.Collections.Generic.List<DerivativeResourceInfo> FindRelevantResources(this LightboxCore.Derivatives.Manifest manifest) => DerivativeManifestsUtils.FindRelevantResources(manifest);

  /// <summary>The urn's path below the project's base urn (see DerivativeManifestsUtils).</summary>
  public static string ExtractLocalPath(this string urn, string projectBaseUrn) => DerivativeManifestsUtils.ExtractLocalPath(urn, projectBaseUrn);

  public static string AsDerivativeServiceUrn(this string urn)
  {
    if (!urn.StartsWith("urn:", System.StringComparison.OrdinalIgnoreCase))
    {
      return urn;
    }

    byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(urn);
    return System.Convert.ToBase64String(plainTextBytes);
  }

  public static string AsUrn(this string urn)
  {
    if (urn.StartsWith("urn:", System.StringComparison.OrdinalIgnoreCase))
    {
      return urn;
    }

    // Throws FormatException when the input neither starts with "urn:" nor is valid Base64.
    byte[] plainTextBytes = Convert.FromBase64String(urn);
    return System.Text.Encoding.UTF8.GetString(plainTextBytes);
  }
}
