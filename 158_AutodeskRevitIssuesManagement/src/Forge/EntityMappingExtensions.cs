/*
 * Maps data-management version entities to the add-in's own Version type, one at a time or as a
 * read-only list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DmVersion = Autodesk.Forge.Dm.Client.Entities.Generic.Version;
using SharedVersion = Autodesk.Revit.Issues.Management.Forge.Entities.Version;

namespace Autodesk.Revit.Issues.Management.Forge;

public static class EntityMappingExtensions
{
    public static SharedVersion ToShared(this DmVersion version)
    {
        if (version == null)
        {
            throw new ArgumentNullException(nameof(version));
        }

        return new SharedVersion
        {
            DisplayName = version.DisplayName,
            Id = version.Id,
            ItemUrn = version.ItemUrn.ResourceName,
            Name = version.Name
        };
    }

    /// <summary>
    /// Mapping runs eagerly through ToList, so a null element throws ArgumentNullException here
    /// rather than on later enumeration.
    /// </summary>
    public static IReadOnlyCollection<SharedVersion> ToShared(this IEnumerable<DmVersion> versions)
    {
        return versions.Select(x => x.ToShared()).ToList().AsReadOnly();
    }
}
