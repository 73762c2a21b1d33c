/*
 * Holds what reverses a merge of steel model change increments. It keeps sets of unique ids for
 * each change category, profiles by name to restore or remove, and saved filer data by unique id
 * to restore or remove. Every collection is created with the object and exposed without a setter,
 * so callers fill and read them in place.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Profiles;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>What undoes merging one increment of steel model changes into another (see SteelModelChangesIncrement.CalculateInverseChanges).</summary>
  internal class SteelModelChangesIncrementInverse
  {
    internal HashSet<Guid> New2Add { get; } = new HashSet<Guid>();
    internal HashSet<Guid> New2Remove { get; } = new HashSet<Guid>();
    internal HashSet<Guid> Erase2Changed { get; } = new HashSet<Guid>();
    internal HashSet<Guid> Erase2Remove { get; } = new HashSet<Guid>();
    internal HashSet<Guid> Changed2Remove { get; } = new HashSet<Guid>();
    internal Dictionary<string, ProfileType> Profiles2Restore { get; } = new Dictionary<string, ProfileType>();
    internal HashSet<string> Profiles2Remove { get; } = new HashSet<string>();
    internal Dictionary<Guid, FilerObjectSaveDescriptor> FilerData2Restore { get; } = new Dictionary<Guid, FilerObjectSaveDescriptor>();
    internal HashSet<Guid> FilerData2Remove { get; } = new HashSet<Guid>();
  }
}
