/*
 * Converts DM version records into BIMVersion objects, one per input entry and in input order,
 * with fallbacks for missing fields.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.CoordinationModelDB.ForgeUtils;

public class BIMVersion
{
  #region Public And internal properties

  /// <summary>
  /// If true, this is a version. If false, this is an item.
  /// </summary>
  public bool IsVersion { get; set; }

  public string Id { get; set; }

  public int VersionNumber { get; set; }

  public DateTime CreateTime { get; set; }

  public int DisplayVersion { get; set; }

  public string ItemUrn { get; set; }

  public string Base64VersionId { get; set; }

  #endregion
  #region Public and internal methods

  public static List<BIMVersion> GetItems(List<LightboxCore.DM.VersionData> verData)
  {
    List<BIMVersion> returned = new();

    // A null list gives an empty list, not null.
    if (verData is not null)
    {
      foreach (LightboxCore.DM.VersionData ver in verData)
      {
        BIMVersion version = new();
        // True only when the type is exactly "versions"; a null entry gives false.
        version.IsVersion = ver?.Type == "versions";
        version.Id = ver?.Id;
        // A missing version number or display label becomes -1, and a missing create time becomes
        // DateTime.MinValue.
        version.VersionNumber = ver?.Attributes?.VersionNumber ?? -1;
        version.CreateTime = ver?.Attributes?.CreateTime ?? DateTime.MinValue;
        version.DisplayVersion = ver?.Attributes?.Extension?.Data?.revisionDisplayLabel ?? -1;
        version.ItemUrn = ver?.Attributes?.Extension?.Data?.originalItemUrn;
        version.Base64VersionId = ver?.Relationships?.Derivatives?.Data?.Id;

        returned.Add(version);
      }
    }

    return returned;
  }

  #endregion
}
