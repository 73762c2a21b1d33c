/*
 * Reads the lineage URN, project id and region from a resource reference's information dictionary.
 * A missing key, or a project id that is not a GUID, gives an instance with all fields empty,
 * which IsWellFormed rejects. An invalid region code leaves only Region empty.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.ExtendedProperties.Server
{
  internal sealed class LocationData
  {
    internal static LocationData Create(ExternalResourceReference externalResourceReference)
    {
      IDictionary<string, string> info = externalResourceReference.GetReferenceInformation();
      if (info == null)
        return new LocationData();

      return Create(info);
    }

    internal static LocationData Create(IDictionary<string, string> info)
    {
      try
      {
        // The indexer throws KeyNotFoundException for an absent key, and Guid.Parse throws
        // FormatException; both are caught below.
        return new LocationData(
          info[LineageURNKey],
          info[ProjectIdKey],
          info[RegionKey]
          );
      }
      catch (Exception ex) when (ex is KeyNotFoundException || ex is FormatException)
      {
      }
      return new LocationData();
    }
    internal bool IsWellFormed()
    {
      return !String.IsNullOrWhiteSpace(LineageURN)
          && !String.IsNullOrWhiteSpace(ProjectId)
          && !String.IsNullOrWhiteSpace(Region)
             ;
    }
    /// <summary>
    /// Uses exact string equality; since ProjectId is normalised, GUIDs written in different
    /// formats still compare equal.
    /// </summary>
    internal bool IsSameLocation(LocationData other)
    {
      return LineageURN == other.LineageURN
          && ProjectId == other.ProjectId
          && Region == other.Region
          ;
    }

    /// <summary>
    /// Normalises the GUID text, e.g. "{0A1B2C3D-0000-0000-0000-000000000000}" becomes
    /// "0a1b2c3d-0000-0000-0000-000000000000".
    /// </summary>
    private string ValidatedGUIDString(string guidMaybe)
    {
      return Guid.Parse(guidMaybe).ToString();
    }

    LocationData(string lineageURN, string projectId, string region)
    {
      LineageURN = lineageURN;
      ProjectId  = ValidatedGUIDString(projectId);
      if (ParameterUtils.IsValidRegionCode(region))
        Region = region;
    }

    private const string LineageURNKey = "dataset_lineageurn";
    private const string ProjectIdKey  = "project_id";
    private const string RegionKey     = "region";

    /// <summary>
    /// Empty defaults mean the parameterless constructor creates the rejected, all-empty location.
    /// </summary>
    internal readonly string LineageURN = string.Empty;
    internal readonly string ProjectId  = string.Empty;
    internal readonly string Region     = string.Empty;
    LocationData() { }
  }
}
