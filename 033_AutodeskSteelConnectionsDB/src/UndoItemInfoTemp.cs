/*
 * Wraps one ChangeInfo_BasicChange given at construction, with fields for merging it: a merged
 * flag, the prior change, a transform, a position that stays -1 until set, and transforms keyed by
 * Guid.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB
{
  class UndoItemInfoTemp
  {
    public ChangeInfo_BasicChange Change { get; set; }
    public bool MergedChange { get; set; }
    public ChangeInfo_BasicChange MergedChangeOld { get; set; }
    public Transform MergedChangeTrf { get; set; }
    public int MergedChangePos { get; set; } = -1;
    public Dictionary<Guid, Transform> PrevTrickTransforms = new Dictionary<Guid, Transform>();
    public UndoItemInfoTemp(ChangeInfo_BasicChange change)
    {
      Change = change;
    }
  }
}
