/*
 * Queues steel element changes that come from Revit. Repeated edits of the same element are
 * merged, and the set either applies each change at once or holds them for a task that runs later
 * through Execute or ExecuteSync. RegisterChange chooses between the two. When it stores a change,
 * RegisterChangeInternal merges it by first target, StoreUITrickTransform accumulates per-element
 * display transforms, and a temporary undo record lets UndoRegisterChange roll both back. GetTask
 * clones the pending set into a task, BuildTaskData fills its closure and element associations,
 * and BinaryData writes or reads that task as bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;

using AdCADLink = Autodesk.AdvanceSteel.CADLink;
using AIM = Autodesk.AdvanceSteel.Modelling;
using AS = Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB.Tasks;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.SteelConnectionsDB.NewDefaults;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnectionsDB.Worksharing;
using Autodesk.SteelConnections.RvtApplication;
using Autodesk.SteelConnections.ASRvtModeler;
using System.Diagnostics;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.AdvanceSteel.Connection;
using Visibility = Autodesk.AdvanceSteel.ConstructionTypes.Visibility;

namespace Autodesk.SteelConnectionsDB
{
    internal class ChangesFromRvt : ASTaskBase
    {
        #region Serializable fields
        /// <summary>
        /// AS Element Changes storage list
        /// </summary>
        List<ChangeInfo_BasicChange> _changes = new List<ChangeInfo_BasicChange>();
        /// <summary>
        /// Passed to every TransformByImpl call in ExecuteChange. ExecuteSync and Execute set it to
        /// the negation of the final propagate flag, so joints may be transformed only when changes
        /// are not propagated. A mirror transform forces propagation and so turns it off. In the
        /// immediate path of RegisterChange it keeps its last value, which is false for a new set.
        /// </summary>
        private bool AllowJointTransform { get; set; } = false;
        /// <summary>
        /// Static switch shared by all instances. When false, StoreUITrickTransform returns at
        /// once, so registered changes keep no display transform and their undo records get no
        /// previous trick transforms.
        /// </summary>
        internal static bool ApplyUITrickTransform = true;
        /// <summary>
        /// List of changes to be established
        /// </summary>
        internal List<ChangeInfo_BasicChange> Changes
        {
            // Returns the live list, not a copy, so callers see later merges and additions; after
            // Dispose it is null.
            get { return _changes; }
        }
        /// <summary>
        /// Document the changes apply to. It is set by both constructors and set to null by
        /// Dispose.
        /// </summary>
        Document _doc;
        public override Document Doc => _doc;
        /// <summary>
        /// Maps AS element guids to Revit element ids for the closure elements. It starts null and
        /// is filled only by BuildTaskData and by the BinaryData setter.
        /// </summary>
        Dictionary<Guid, ElementId> _assoc;
        internal Dictionary<Guid, ElementId> RvtExtAssoc
        {
            get { return _assoc; }
        }

        /// <summary>
        /// Geometry snapshot per AS element guid. SetupRvtGeometrySnapshot fills it, and BinaryData
        /// writes and reads it.
        /// </summary>
        Dictionary<Guid, RvtElementData> _rvtElemData = new Dictionary<Guid, RvtElementData>();
        internal Dictionary<Guid, RvtElementData> RvtElemData
        {
            get { return _rvtElemData; }
        }

        #endregion
        #region Non-serializable fields (controlled externally)
        /// <summary>
        /// Merge changes mapping for current registering
        /// </summary>
        Dictionary<Guid, List<int>> _mapObjMergeChanges = new Dictionary<Guid, List<int>>();
        /// <summary>
        /// Ui trick transformations (changes content that will go to ASUI)
        /// </summary>
        Dictionary<Guid, TrickTransforms> _uiTrickTransforms = new Dictionary<Guid, TrickTransforms>();
        /// <summary>
        /// Ui trick values
        /// </summary>
        Dictionary<Guid, Dictionary<ElementId, ParameterValue>> _uiTrickParamValues = new Dictionary<Guid, Dictionary<ElementId, ParameterValue>>();
        /// <summary>
        /// Calculating ids
        /// </summary>
        HashSet<ElementId> _calculatingIds = new HashSet<ElementId>();


        /// <summary>
        /// Joint dialog UI interface, if any
        /// </summary>
        internal static IJointUINotifications CodeCheckUI = null;
        #endregion

        #region Binary Data with Task Interface
        /// <summary>
        /// Reserialize task to/from task
        /// </summary>
        public override byte[] BinaryData
        {
            get
            {
                // This is only the initial capacity of the stream: 16 bytes for the task id and 4
                // for the change count, plus further amounts per item. MemoryStream grows past it
                // whenever more data is written.
                int len = 16+4+50*_changes.Count+8;
                if (Closure != null)
                {
                    len += 4 + Closure.Length;
                }
                if (null != _assoc)
                {
                    len += 4 + 20 * _assoc.Count;
                }

                MemoryStream sw = new MemoryStream(len);

                // data are described in header
                sw.Write(Id.ToByteArray(), 0, 16);

                // Written in order: task id, change count, then for each change its type as a
                // 4-byte int followed by that change's own SaveTo data. The type comes first so
                // the setter can pick the right ChangeInfo class before parsing the rest. Integers
                // use BitConverter and so the platform byte order.
                sw.Write(BitConverter.GetBytes(_changes.Count), 0, 4);
                foreach (ChangeInfo_BasicChange subtask in _changes)
                {
                    // the lone int is type of change
                    sw.Write(BitConverter.GetBytes((int)subtask.ChangeType), 0, 4);

                    subtask.SaveTo(sw);
                }
                // The closure is length-prefixed. A missing closure is written as length 0 with no
                // bytes, and the setter then leaves Closure as it was.
                int closurelen = Closure == null ? 0 : Closure.Length;
                // closure, if any
                sw.Write(BitConverter.GetBytes(closurelen), 0, 4);
                if (Closure != null)
                {
                    sw.Write(Closure, 0, closurelen);
                }


                // default material
                byte[] mtBytes = Encoding.Unicode.GetBytes(DefaultSteelMaterial);
                // Material names are stored as UTF-16 bytes with a byte-length prefix, not a
                // character count. A 3-character name writes the int 6 followed by 6 bytes.
                sw.Write(BitConverter.GetBytes(mtBytes.Length), 0, 4);
                sw.Write(mtBytes, 0, mtBytes.Length);

                // The default material id is stored as its 64-bit Value and rebuilt on read with
                // new ElementId(long).
                sw.Write(BitConverter.GetBytes(DefaultSteelMaterialId.Value), 0, 8);

                // assoc, if any
                int assoclen = _assoc == null ? 0 : _assoc.Count;
                // Each association entry is 16 guid bytes followed by the 8-byte Revit id value; a
                // null map is written as count 0.
                sw.Write(BitConverter.GetBytes(assoclen), 0, 4);
                if ( null != _assoc )
                {
                    foreach (KeyValuePair<Guid, ElementId> kvp in _assoc)
                    {
                        sw.Write(kvp.Key.ToByteArray(), 0, 16);
                        sw.Write(BitConverter.GetBytes(kvp.Value.Value), 0, 8);
                    }
                }

                // elem data, if any
                int datalen = _rvtElemData == null ? 0 : _rvtElemData.Count;
                // Each snapshot entry writes, in this order: the guid, the CS matrix, the
                // length-prefixed material, the medium start matrix and modeler, then the fine
                // start matrix and modeler. The setter reads them back in exactly this order.
                sw.Write(BitConverter.GetBytes(datalen), 0, 4);
                if (null != _rvtElemData)
                {
                    foreach (KeyValuePair<Guid, RvtElementData> kvp in _rvtElemData)
                    {
                        sw.Write(kvp.Key.ToByteArray(), 0, 16);
                        kvp.Value.CS.SaveTo(sw);
                        byte[] matBytes = Encoding.Unicode.GetBytes(kvp.Value.Material);
                        sw.Write(BitConverter.GetBytes(matBytes.Length), 0, 4);
                        sw.Write(matBytes, 0, matBytes.Length);
                        kvp.Value.matStart2WCSMedium.SaveTo(sw);
                        kvp.Value.modelerMedium.SaveTo(sw);
                        kvp.Value.matStart2WCSFine.SaveTo(sw);
                        kvp.Value.modelerFine.SaveTo(sw);
                    }
                }
                return sw.GetBuffer();
            }
            set
            {
                // A null array leaves every field unchanged. Otherwise the bytes are read strictly
                // in the order the getter writes them, and pos is advanced past each field.
                if (null != value)
                {
                    int pos = 0;

                    byte[] guidBytes = new byte[16];
                    Array.Copy(value, pos, guidBytes, 0, 16);
                    pos += 16;

                    // The stored task id replaces the current Id before anything else is read.
                    Id = new Guid(guidBytes);


                    int sublen = BitConverter.ToInt32(value, pos);
                    pos += 4;

                    // The change list is rebuilt from scratch. Each change goes through
                    // RegisterChangeInternal without an undo record, so mergeable changes on the
                    // same first target collapse again. Entries are also added to the merge map.
                    _changes = new List<ChangeInfo_BasicChange>();
                    for (int i = 0; i < sublen; i++)
                    {
                        SteelElementChangeType changeType = (SteelElementChangeType)BitConverter.ToInt32(value, pos);
                        pos += 4;

                        // ChangeInfoFactory picks the concrete change class from the stored type.
                        // SetFrom then consumes that change's own bytes and moves pos past them.
                        ChangeInfo_BasicChange ci = ChangeInfoFactory.Create(changeType);
                        ci.SetFrom(value, ref pos);

                        RegisterChangeInternal(ci, null);
                    }

                    int closurelen = BitConverter.ToInt32(value, pos);
                    pos += 4;

                    // A zero length leaves Closure as it was; otherwise the bytes are copied into
                    // a new array that becomes Closure.
                    if (0 < closurelen)
                    {
                        byte[] closure = new byte[closurelen];
                        Buffer.BlockCopy(value, pos, closure, 0, closurelen);
                        pos += closurelen;
                        Closure = closure;
                    }

                    int matlen = BitConverter.ToInt32(value, pos);
                    pos += 4;

                    // matlen is a byte count, so a name written as 6 bytes decodes to 3 UTF-16
                    // characters.
                    DefaultSteelMaterial = Encoding.Unicode.GetString(value, pos, matlen);
                    pos += matlen;

                    DefaultSteelMaterialId = new ElementId(BitConverter.ToInt64(value, pos));
                    pos += 8;

                    int assoclen = BitConverter.ToInt32(value, pos);
                    pos += 4;

                    // _assoc is replaced only when the stored count is positive. With count 0, any
                    // existing map is kept unchanged.
                    if (0 < assoclen)
                    {
                        _assoc = new Dictionary<Guid, ElementId>();
                        for (int i = 0; i < assoclen; i++)
                        {
                            byte[] guidBytes2 = new byte[16];
                            Array.Copy(value, pos, guidBytes2, 0, 16);
                            pos += 16;
                            Guid g = new Guid(guidBytes2);

                            long l = BitConverter.ToInt64(value, pos);
                            pos += 8;

                            _assoc.Add(g, new ElementId(l));
                        }
                    }
                    int datalen = BitConverter.ToInt32(value, pos);
                    pos += 4;

                    // Like _assoc, the snapshot map is replaced only for a positive count. Entries
                    // are set with the indexer, so a repeated guid keeps its last data.
                    if (0 < datalen)
                    {
                        _rvtElemData = new Dictionary<Guid, RvtElementData>();
                        for (int i = 0; i < datalen; i++)
                        {
                            byte[] guidBytes2 = new byte[16];
                            Array.Copy(value, pos, guidBytes2, 0, 16);
                            pos += 16;
                            Guid g = new Guid(guidBytes2);

                            RvtElementData d = new RvtElementData();

                            // DeserializeMatrix3d and DeserializeModeler advance pos themselves,
                            // matching the SaveTo calls in the getter.
                            d.CS = SteelModelUtilities.DeserializeMatrix3d(value, ref pos);
                            int materialLen = BitConverter.ToInt32(value, pos);
                            pos += 4;
                            d.Material = Encoding.Unicode.GetString(value, pos, materialLen);
                            pos += materialLen;
                            d.matStart2WCSMedium = SteelModelUtilities.DeserializeMatrix3d(value, ref pos);
                            d.modelerMedium = SteelModelUtilities.DeserializeModeler(value, ref pos);
                            d.matStart2WCSFine = SteelModelUtilities.DeserializeMatrix3d(value, ref pos);
                            d.modelerFine = SteelModelUtilities.DeserializeModeler(value, ref pos);
                            _rvtElemData[g] = d;
                        }
                    }
                }
            }
        }
        #endregion

        #region Task description
        /// <summary>
        /// Description of the pending changes
        /// </summary>
        public override string Description
        {
            get
            {
                string desc;
                // Mixing is detected by runtime class, not by ChangeType. Two ChangeInfo_Transform
                // changes give the first change's own description; a transform plus a property
                // change give the mixed-changes text.
                if (_changes.Count > 0)
                {
                    bool bMixed = false;
                    Type firstType = _changes.First().GetType();
                    foreach (ChangeInfo_BasicChange change in _changes)
                    {
                        if (!bMixed && change.GetType() != firstType)
                        {
                            bMixed = true;
                        }
                    }
                    if (bMixed)
                    {
                        desc = string.Format(Properties.Resources.ChangeInfo_MixedChanges);
                    }
                    else
                    {
                        desc = _changes.First().Description;
                    }
                }
                else
                {
                    // With an empty list the no-changes text is used.
                    desc = Properties.Resources.ChangeInfo_NoChanges;
                }
                return desc;
            }
        }

        /// <summary>
        /// Additional info: number of affected elements
        /// </summary>
        public override string AdditionalInfo
        {
            get
            {
                string info = "";
                // Targets are summed per change, so an element targeted by several changes is
                // counted each time: changes with 2 and 3 targets give 5. With no changes the text
                // stays empty.
                if (_changes.Count > 0)
                {
                    int nbElements = 0;
                    foreach (ChangeInfo_BasicChange change in _changes)
                    {
                        nbElements += change.TargetSteelElementIds.Count;
                    }
                    info = string.Format(Properties.Resources.ChangeInfo_NumberOfElements, nbElements);
                }
                return info;
            }
        }
        #endregion

        #region Class construction and inheritance of generic properties
        internal ChangesFromRvt(Document doc)
        {
            // Starts with empty change, merge, trick and calculating collections. _assoc stays
            // null until BuildTaskData or BinaryData fills it.
            _doc = doc;
        }

        internal ChangesFromRvt(ChangesFromRvt other)
        {
            // Copies the collections into new containers that hold the same change,
            // TrickTransforms and ParameterValue objects as the source. Adding or removing entries
            // in one set does not affect the other, but edits made through a shared object do.
            // _assoc, _rvtElemData and Id are not taken over; GetTask assigns a fresh Id.
            _changes = new List<ChangeInfo_BasicChange>(other._changes);
            _mapObjMergeChanges = new Dictionary<Guid, List<int>>(other._mapObjMergeChanges);
            _doc = other._doc;
            _uiTrickTransforms = new Dictionary<Guid, TrickTransforms>(other._uiTrickTransforms);
            _uiTrickParamValues = new Dictionary<Guid, Dictionary<ElementId, ParameterValue>>(other._uiTrickParamValues);

            _calculatingIds = new HashSet<ElementId>(other._calculatingIds);
        }



        /// <summary>
        /// This is the ui trick transformation used in the UI, that we return to the undo/redo stack.
        /// </summary>
        /// <param name="asUid"></param>
        /// <returns></returns>
        internal bool HasUiTrickTransform(Guid asUid, out Transform trf)
        {
            // Reports the transform this set has accumulated for the element. When there is none
            // it returns false with Identity, so callers always receive a usable transform.
            bool b = false;
            trf = Transform.Identity;

            TrickTransforms tti;
            if (_uiTrickTransforms.TryGetValue(asUid, out tti))
            {
                b = true;
                trf = tti._transform;
            }

            return b;
        }
        /// <summary>
        /// Determine if current pending changes contain any 
        /// </summary>
        /// <returns></returns>
        internal bool HasAnyUiTrickTransform()
        {
            return _uiTrickTransforms.Count > 0;
        }

        /// <summary>
        /// Retrieve possible, earlier stored parameter ui trick value
        /// </summary>
        /// <param name="asUid">guid of AS element</param>
        /// <param name="paramId">what parameter is it about</param>
        /// <param name="pv">what value have we got</param>
        /// <returns>true if we have it</returns>
        internal bool HasUiTrickParamValue(Guid asUid, ElementId paramId, out ParameterValue pv)
        {
            pv = null;
            Dictionary<ElementId, ParameterValue> paramValues = null;

            // Both the per-element map and the per-parameter entry must exist; a null inner map
            // counts as no value.
            if (_uiTrickParamValues.TryGetValue(asUid, out paramValues))
            {
                if (null != paramValues)
                {
                    if (paramValues.TryGetValue(paramId, out pv))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Get SA doc cached transforms into UI and set current cache transformation.
        /// </summary>
        /// <param name="sad">SAD document of SA mirror</param>
        /// <param name="uid">UID of changed element</param>
        internal void SetCacheTrickTransform(SteelAttDocument sad, Guid uid)
        {
            if (null != sad)
            {
                // The transform sent is the one the attachment document holds for the element, not
                // this set's own entry. When the document has none, Identity is sent so the cache
                // is still refreshed.
                Transform rvtTrf = null;
                sad.HasUiTrickTransform(uid, out rvtTrf);

                if (null == rvtTrf)
                {
                    rvtTrf = Transform.Identity;    // we need delete/undo delete to force update
                }

                if (null != rvtTrf)
                {
                    // The request carries the Revit document, the AS guid of the element and the
                    // transform to cache.
                    Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestCacheTransform(sad.RvtDoc, uid, rvtTrf);
                }
            }
        }

        /// <summary>
        /// Reapply the cached ui trick transforms of the pending changes.
        /// </summary>
        internal void ReApplyCacheTricks()
        {
            // Re-sends the attachment document's transform for every element this set has tricked.
            // Nothing happens without attachments or a Revit link.
            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (null != sad)
            {
                RvtExtLink rvtExtLink = sad.RevitLink;
                if (null != rvtExtLink)
                {
                    foreach (var kvp in _uiTrickTransforms)
                    {
                        SetCacheTrickTransform(sad, kvp.Key);
                    }
                }
            }
        }


        /// <summary>
        /// Undo cache tricks in undo operation.
        /// This is undo operation, there are (and MUST BE!) current previous cache tricks and _uiTrickTransform.
        /// </summary>
        internal void RevertCacheTricks()
        {
            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (null != sad)
            {
                RvtExtLink rvtExtLink = sad.RevitLink;
                if (null != rvtExtLink)
                {
                    // For each tricked element, the new cache transform is the inverse of this
                    // set's contribution multiplied by the document's current transform. This
                    // removes this set's part and keeps the rest. With translations: document
                    // (5,0,0) and this set (2,0,0) give (3,0,0).
                    foreach (var kvp in _uiTrickTransforms)
                    {
                        ElementId rvtId = rvtExtLink.GetRevitId(kvp.Key);

                        Transform rvtTrf;
                        if (sad.HasUiTrickTransform(kvp.Key, out rvtTrf))
                        {
                            Transform iu = kvp.Value._transform.Inverse;
                            Transform rt = iu.Multiply(rvtTrf);
                            Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestCacheTransform(sad.RvtDoc, kvp.Key, rt);
                        }
                        else
                        {
                            SCAssert.Assert(false, "We are reversing non-existent cache");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// helper to store pending changes 
        /// </summary>
        /// <returns></returns>
        private void StoreUITrickTransform(ChangeInfo_BasicChange newChange, UndoItemInfoTemp uiit)
        {
            // With the static switch off, neither the trick map nor the undo record is touched.
            if (!ApplyUITrickTransform)
            {
                return;
            }

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (null != sad)
            {
                // Each target element is handled on its own. bOk records whether its trick entry
                // was set, and that decides between sending the cache transform and dropping the
                // element's undo entry.
                foreach (Guid g in newChange.TargetSteelElementIds)
                {
                    bool bOk = false;

                    RvtExtLink rvtExtLink = sad.RevitLink;
                    if (null != rvtExtLink)
                    {
                        ElementId rvtId = rvtExtLink.GetRevitId(g);

                        // GET existing trick transform, to change..
                        Transform rvtTrf = null;
                        // An existing entry is reused and updated in place. Otherwise a new one is
                        // prepared, which only the transform and beam branches store.
                        TrickTransforms tti;
                        if (_uiTrickTransforms.TryGetValue(g, out tti))
                        {
                            rvtTrf = tti._transform;
                        }
                        else
                        {
                            tti = new TrickTransforms();
                        }

                        // Store for Undo operation. Important: store exac the raw value (that may be null) so that undo can really "undo"
                        uiit.PrevTrickTransforms.Add(g, rvtTrf);
                        // A transform change composes onto the stored transform. While dragging,
                        // the new transform replaces the stored one; otherwise new times old is
                        // kept, so old (1,0,0) then new (0,2,0) accumulate to (1,2,0). A first
                        // transform for the element is stored as a copy.
                        if (SteelElementChangeType.kTransformBy == newChange.ChangeType)
                        {
                            ChangeInfo_Transform cit = newChange as ChangeInfo_Transform;
                            if (null != cit)
                            {
                                if (null != rvtTrf)
                                {
                                    // accumulate into stored
                                    if (SteelModelSyncState.Instance(_doc).DuringDragging)
                                    {
                                        tti._transform = cit.Transform;
                                    }
                                    else
                                    {
                                        tti._transform = cit.Transform.Multiply(rvtTrf);
                                    }
                                }
                                else
                                {
                                    // insert new
                                    tti._rvtId = rvtId;
                                    // The copy constructor gives the trick entry its own Transform
                                    // object, separate from the change's transform.
                                    tti._transform = new Transform(cit.Transform);
                                }

                                _uiTrickTransforms[g] = tti;
                                bOk = true;
                            }
                        }
                        else if (SteelElementChangeType.kUpdateBeam == newChange.ChangeType)
                        {
                            // A beam update derives a rotation from the beam's AS coordinate
                            // system to its new Revit frame. An invalid Revit id, a missing
                            // element or object data that is not beam data leaves bOk false.
                            if (ElementId.InvalidElementId != rvtId)
                            {
                                Element e = _doc.GetElement(rvtId);
                                if (null != e)
                                {
                                    using (var od = ExtensionMethods.GetObjectData(e, _doc))
                                    {
                                        if (null != od && od is FamilyProfile.BeamData)
                                        {
                                            // Find original AS CS without _localRotation
                                            Transform trfOrigCS = null;

                                            // The AS beam's coordinate system is read inside a
                                            // read-only fabrication transaction and converted to a
                                            // Revit Transform.
                                            using (FabricationReadOnlyTransaction tr = new FabricationReadOnlyTransaction(_doc))
                                            {
                                                var asFObj = SteelModelManager.Instance.GetASObject(_doc, g);
                                                if (null != asFObj && asFObj is AIM.Beam)
                                                {
                                                    AIM.Beam aBeam = asFObj as AIM.Beam;
                                                    var aCS = aBeam.CS;
                                                    aCS.GetCoordSystem(out Point3d dummyPOrig, out Vector3d dummyX, out Vector3d dummyY, out Vector3d dummyZ);

                                                    trfOrigCS = GeometryConversion.ToTransform(aCS);
                                                }
                                                else
                                                {
                                                    SCAssert.Assert(false, "Asking to update beam that does not exist or is not of adequate type");
                                                }
                                            }

                                            if (null != trfOrigCS)
                                            {
                                                FamilyProfile.BeamData bd = od as FamilyProfile.BeamData;
                                                // The new frame takes Z from the beam normal, X from
                                                // the start-to-end direction, and Y as Z cross X.
                                                // This gives a right-handed basis whose origin is
                                                // the start point, scaled to Revit's internal feet.
                                                Vector3d newNormal = bd.Normal.Normalize();
                                                Transform trfOrigRot = trfOrigCS;


                                                Vector3d asXdirNorm = GeometryConversion.ToVector(trfOrigRot.BasisX);
                                                Vector3d asZdirNorm = GeometryConversion.ToVector(trfOrigRot.BasisZ);

                                                // IsEqualTo compares within a tolerance. Snapping to
                                                // the exact AS axis makes an unchanged axis
                                                // contribute an exact identity instead of a tiny
                                                // rotation.
                                                if (newNormal.IsEqualTo(asZdirNorm))
                                                {
                                                    // avoid numerical issues
                                                    newNormal = asZdirNorm;
                                                }

                                                // Revit X dir
                                                Vector3d xDir = (bd.EndPoint - bd.StartPoint).Normalize();
                                                if (xDir.IsEqualTo(asXdirNorm))
                                                {
                                                    // avoid numerical issues
                                                    xDir = asXdirNorm;
                                                }

                                                Point3d pt = bd.StartPoint;
                                                Vector3d yDir = newNormal.CrossProduct(xDir);

                                                Transform trfNewCSRot = new Transform();
                                                trfNewCSRot.BasisX = GeometryConversion.ToXYZ(xDir);
                                                trfNewCSRot.BasisY = GeometryConversion.ToXYZ(yDir);
                                                trfNewCSRot.BasisZ = GeometryConversion.ToXYZ(newNormal);
                                                trfNewCSRot.Origin = GeometryConversion.ScaleToFeet(GeometryConversion.ToXYZ(pt));


                                                // New frame times the inverse of the original frame
                                                // maps the original CS onto the new one; for an
                                                // unchanged beam it is the identity.
                                                Transform newTrfRotation = trfNewCSRot.Multiply(trfOrigRot.Inverse);

                                                Transform trfOthersRotation = null;
                                                // Any trick transform the attachment document
                                                // already holds is taken out by multiplying with its
                                                // inverse, so it is not applied twice.
                                                sad.HasUiTrickTransform(g, out trfOthersRotation);
                                                if (null != trfOthersRotation)
                                                {
                                                    newTrfRotation = newTrfRotation.Multiply(trfOthersRotation.Inverse);
                                                }

                                                tti._rvtId = rvtId;
                                                // The resulting rotation is then composed on top of
                                                // the trick this set already stored for the element,
                                                // if any.
                                                if (_uiTrickTransforms.ContainsKey(g))
                                                {
                                                    Transform accumul = newTrfRotation.Multiply(_uiTrickTransforms[g]._transform);
                                                    tti._transform = accumul;
                                                }
                                                else
                                                {
                                                    tti._transform = newTrfRotation;
                                                }
                                                _uiTrickTransforms[g] = tti;
                                                bOk = true;
                                            }
                                            else
                                            {
                                                SCAssert.Assert(false, "Failed to get beam original CS");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    SCAssert.Assert(false, "Revit element should not be null!");
                                }
                            }
                            else
                            {
                                SCAssert.Assert(false, "Revit element id should be valid");
                            }
                        }
                        else if (SteelElementChangeType.kDelete == newChange.ChangeType)
                        {
                            // A delete drops the element's trick entry. bOk stays false, so the
                            // undo record keeps no previous transform for it and no cache
                            // transform is sent.
                            _uiTrickTransforms.Remove(g);
                        }

                        // make sure we stored undone information for everything we affect
                        if (bOk)
                        {
                            // Sends the cache transform for the updated element. Its previous
                            // value stays in the undo record so UndoRegisterChange can restore it.
                            SetCacheTrickTransform(sad, g);
                        }
                        else
                        {
                            // Elements whose trick entry was not set leave no entry in the undo
                            // record, so undo does not touch them.
                            uiit.PrevTrickTransforms.Remove(g);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Store a single ui trick param value (see for further changes)
        /// </summary>
        /// <param name="asUid">guid of as element to changa param</param>
        /// <param name="paramId">built-in param id</param>
        /// <param name="newValue">new value of param</param>
        internal void StoreUiTrickParamValue(Guid asUid, ElementId paramId, ParameterValue newValue)
        {
            // Values are stored as copies. A later value for the same element and parameter
            // replaces the earlier one.
            if (_uiTrickParamValues.ContainsKey(asUid))
            {
                _uiTrickParamValues[asUid][paramId] = newValue.Copy();
            }
            else
            {
                _uiTrickParamValues.Add(asUid, new Dictionary<ElementId, ParameterValue>());
                _uiTrickParamValues[asUid][paramId] = newValue.Copy();
            }
        }
        /// <summary>
        /// Remove a specific param value from ui trick param association.
        /// </summary>
        /// <param name="asUid">AS element uid</param>
        /// <param name="paramId">Which built in param id</param>
        private void RemoveUiTrickParamValue(Guid asUid, ElementId paramId)
        {
            // Does nothing when the element or the parameter has no stored value. An emptied
            // per-element map is kept.
            if (_uiTrickParamValues.ContainsKey(asUid))
            {
                if (_uiTrickParamValues[asUid].ContainsKey(paramId))
                {
                    _uiTrickParamValues[asUid].Remove(paramId);
                }
            }
        }

        /// <summary>
        /// Register a single AS change. This can be stored in a pending changes structure 
        /// or it can be applied directly if conditions are met.
        /// This method is INTERNAL!
        /// </summary>
        /// <param name="newChange">Change to add</param>
        /// <returns>True if a Change has been added</returns>
        internal bool RegisterChange(ChangeInfo_BasicChange newChange)
        {
            // Returns false only when the change was executed at once. It returns true when the
            // change was queued, when all its targets were ignored, or when it was dropped because
            // a task was running.
            bool bRes = true;

            // Decide if the change must be executed immediately
            bool bForceImmediateExecution = false;

            // Immediate execution is forced by any one of: the sync state's ForceSyncExecution,
            // blocked idle processing, a missing UI proxy, enforced await mode, or one of the
            // joint design change types.
            var stateObj = SteelModelSyncState.GetState(_doc);
            if (null != stateObj)
            {
                bForceImmediateExecution = stateObj.ForceSyncExecution;
            }

            bForceImmediateExecution = bForceImmediateExecution
                || SteelConnectionUtil.IsIdleBlocked(_doc)
                || SteelModelManager.Instance.UIProxy == null;

            bForceImmediateExecution = bForceImmediateExecution || Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsAwaitModeEnforced();

            // We want joint design changes to be executed in their own transaction right away
            bForceImmediateExecution = bForceImmediateExecution
                || newChange.ChangeType == SteelElementChangeType.kJointDesignModuleCheck
                || newChange.ChangeType == SteelElementChangeType.kJointDesignModulePresize
                || newChange.ChangeType == SteelElementChangeType.kJointDesignEffortsChanged
                || newChange.ChangeType == SteelElementChangeType.kJointDesignModuleChanged
                || newChange.ChangeType == SteelElementChangeType.kJointDesignModuleUseDetailedTorsorsChanged
                || newChange.ChangeType == SteelElementChangeType.kJointDesignParameterChanged;

            // Immediate changes run only when no task is in progress. Otherwise a task-in-progress
            // warning is shown if a UI proxy exists, and the change is neither executed nor
            // stored.
            if (bForceImmediateExecution)
            {
                /* External application will use SteelModelManager.Instance.UIProxy to decide if ok or not */
                if (!SteelModelUtilities.IsAnyTaskInProgress(_doc, true))
                {
                    // Not registering but directly applied
                    bRes = false;
                    // we are apply some changes, save the changes, but also if file is not changed we want an empty transaction for syncing.
                    bool allowEmpty = true;
                    // DELETE will make empty transaction and we do not want it to start a command that we would later cancel.
                    if (SteelElementChangeType.kDelete == newChange.ChangeType)
                    {
                        allowEmpty = false;
                    }

                    // Inside a write transaction that is already open, the change joins it.
                    // Otherwise it gets its own fabrication transaction, created with the
                    // allowEmpty flag set above, and is committed there.
                    if (FabricationOnlyTransaction.IsWriteTransactionStarted(_doc))
                    {
                        ExecuteChange(newChange);
                    }
                    else
                    {
                        using (FabricationOnlyTransaction tr = new FabricationOnlyTransaction(_doc, false, allowEmpty, true))
                        {
                            ExecuteChange(newChange);
                            tr.Commit();
                        }
                    }
                }
                else
                {
                    var notifyUi = SteelModelManager.Instance.UIProxy;
                    if (null != notifyUi)
                    {
                        notifyUi.DisplayWarning(Properties.Resources.RvtExtWarning_TaskInProgressTitle,
                            Properties.Resources.RvtExtWarning_TaskInProgressMsg,
                            Properties.Resources.RvtExtWarning_TaskInProgressAddInfo);
                    }
                }
            }
            else
            {
                // Remove any ignorable id
                newChange.TargetSteelElementIds.ExceptWith(SteelModelSyncState.Instance(_doc).ElementsToIgnoreEventsFor);

                // Targets listed in ElementsToIgnoreEventsFor have just been removed. If none
                // remain, the change is discarded without an undo record.
                bool bHasUids = newChange.TargetSteelElementIds.Any();
                // One undo record collects the merge state from RegisterChangeInternal and the
                // previous trick transforms from StoreUITrickTransform. It is then handed to the
                // attachment document's undo info.
                if (bHasUids)
                {

                    // Setup temp undo object for future undo record
                    UndoItemInfoTemp uiit = new UndoItemInfoTemp(newChange);

                    // register change - with temp undo storage
                    RegisterChangeInternal(newChange, uiit);
                    // Apply UI Trick transform
                    StoreUITrickTransform(newChange, uiit);

                    // store undo info
                    SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
                    sad.GetUndoInfo().RegisterTempUndoInfo(_doc, uiit);
                }
            }

            return bRes;
        }

        /// <summary>
        /// Add a change to the pending changes, merging it with an existing one when possible.
        /// </summary>
        /// <param name="newChange">Change to add</param>
        /// <param name="uiit">Temporary undo storage, may be null</param>
        private void RegisterChangeInternal(ChangeInfo_BasicChange newChange, UndoItemInfoTemp uiit)
        {
            // Deletes are always appended and never enter the merge map, so no later change merges
            // into them.
            bool bMerged = true;

            if (SteelElementChangeType.kDelete == newChange.ChangeType)
            {
                // no merges of deletes
                bMerged = false;
            }

            if (bMerged)
            {
                bMerged = false;
                // try to find a merge match
                List<int> mapChangesAffectingSameObject = new List<int>();
                // The merge map is keyed by the change's first target only and lists positions in
                // _changes. Change A on g1 records g1→[0]. A same-type change B on g1 merges at 0
                // and is not appended. A different-type change C finds no match, adds 1 to the
                // list and is appended at index 1.
                if (_mapObjMergeChanges.TryGetValue(newChange.TargetSteelElementIds.FirstOrDefault(), out mapChangesAffectingSameObject))
                {
                    foreach (int cpos in mapChangesAffectingSameObject)
                    {
                        if (MergeChanges(cpos, newChange, uiit))
                        {
                            bMerged = true;
                            break;
                        }
                    }

                    if (!bMerged)
                    {
                        // _changes.Count is the index the new change takes once it is appended
                        // below, so the position is recorded before the Add.
                        _mapObjMergeChanges[newChange.TargetSteelElementIds.FirstOrDefault()].Add(_changes.Count);
                    }
                }
                else
                {
                    _mapObjMergeChanges.Add(newChange.TargetSteelElementIds.FirstOrDefault(), new List<int> { _changes.Count });
                }
            }

            if (!bMerged)
            {
                _changes.Add(newChange);
            }
        }

        /// <summary>
        /// Undo the registering of a change, using the temporary undo storage.
        /// </summary>
        /// <param name="uiit">Temporary undo storage of the change</param>
        /// <returns>Always true</returns>
        internal bool UndoRegisterChange(UndoItemInfoTemp uiit)
        {
            // An appended change is removed by reference, together with the merge map entry of its
            // first target. A merged change is restored in place from the undo record instead.
            if (!uiit.MergedChange)
            {
                _changes.Remove(uiit.Change);
                _mapObjMergeChanges.Remove(uiit.Change.TargetSteelElementIds.FirstOrDefault());
            }
            else
            {
                // Undo merge event
                if (-1 < uiit.MergedChangePos &&
                    _changes.Count > uiit.MergedChangePos)
                {
                    // A transform merge that accumulated kept the old object and saved only its
                    // previous transform, so that transform is put back. Other merges saved the
                    // replaced change, which returns to its position.
                    if (null != uiit.MergedChangeTrf)
                    {
                        ChangeInfo_Transform cit = _changes[uiit.MergedChangePos] as ChangeInfo_Transform;
                        if (null != cit)
                        {
                            cit.Transform = uiit.MergedChangeTrf;
                        }
                    }
                    else
                    {
                        _changes[uiit.MergedChangePos] = uiit.MergedChangeOld;
                    }
                }
            }

            // Repeat Undo for ui trick transforms
            if (null != uiit.PrevTrickTransforms &&
                uiit.PrevTrickTransforms.Count > 0)
            {
                // Get Sad and overwrite trick transform
                SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
                // Previous trick transforms are restored per element. A recorded null means the
                // element had no trick before, so its entry is removed. Otherwise the entry is
                // overwritten, or recreated if it is gone and the Revit id is still valid. Each
                // restored element gets its cache transform refreshed.
                if (null != sad)
                {
                    RvtExtLink rvtExtLink = sad.RevitLink;
                    foreach (var kvp in uiit.PrevTrickTransforms)
                    {
                        bool bOk = false;
                        if (null == kvp.Value)
                        {
                            System.Diagnostics.Debug.Assert(null != rvtExtLink);
                            // null local transform ... so we need to remove it after Undo
                            _uiTrickTransforms.Remove(kvp.Key);
                            bOk = true;
                        }
                        else
                        {
                            TrickTransforms tti;
                            if (_uiTrickTransforms.TryGetValue(kvp.Key, out tti))
                            {
                                tti._transform = kvp.Value;
                                bOk = true;
                            }
                            else
                            {
                                // We need to insert new one...
                                if (null != rvtExtLink)
                                {
                                    ElementId rvtId = rvtExtLink.GetRevitId(kvp.Key);
                                    if (ElementId.InvalidElementId != rvtId)
                                    {
                                        tti = new TrickTransforms();
                                        tti._rvtId = rvtId;
                                        tti._transform = kvp.Value;

                                        _uiTrickTransforms.Add(kvp.Key, tti);
                                        bOk = true;
                                    }
                                }
                            }
                        }

                        if (bOk)
                        {
                            SetCacheTrickTransform(sad, kvp.Key);
                        }
                    }
                }

            }
            // An out-of-range merge position only skips the change restore; the trick transforms
            // above are restored anyway.
            return true;
        }
        /// <summary>
        /// Try to merge new change to an existing one referred via position in list
        /// </summary>
        /// <param name="pos">Position to merge at</param>
        /// <param name="newChange">The change to merge</param>
        /// <returns>true on success</returns>
        internal bool MergeChanges(int pos, ChangeInfo_BasicChange newChange, UndoItemInfoTemp uiit)
        {
            bool bMergeSucess = false;

            // Out-of-range positions assert and fail the merge.
            if (0 > pos || pos >= _changes.Count)
            {
                SCAssert.Assert(false, "Cannot merge change to an invalid entry !");
                return false;
            }

            // Only changes of the same type merge. Most types replace the existing change, so the
            // latest wins; property changes also need the same ParameterId; transforms may
            // accumulate instead. Types with no case, deletes included, assert and do not merge.
            switch (newChange.ChangeType)
            {
                case SteelElementChangeType.kJointDesignModuleCheck:
                case SteelElementChangeType.kJointDesignModulePresize:
                case SteelElementChangeType.kJointDesignModuleUseDetailedTorsorsChanged:
                case SteelElementChangeType.kJointDesignModuleChanged:
                case SteelElementChangeType.kJointDesignParameterChanged:
                case SteelElementChangeType.kJointDesignEffortsChanged:
                case SteelElementChangeType.kCreateJoint:
                case SteelElementChangeType.kCreateCustomJoint:
                case SteelElementChangeType.kJointTypeOrInputChanged:
                case SteelElementChangeType.kCustomJointTypeOrInputChanged:
                    // When an undo record is given, it stores the position and the replaced change
                    // so UndoRegisterChange can put the change back.
                    if (_changes[pos].ChangeType == newChange.ChangeType)
                    {
                        if (null != uiit)
                        {
                            uiit.MergedChange = true;
                            uiit.MergedChangePos = pos;
                            uiit.MergedChangeOld = _changes[pos];
                        }
                        _changes[pos] = newChange;
                        bMergeSucess = true;
                    }
                    break;
                case SteelElementChangeType.kUpdateBeam:
                    if (_changes[pos].ChangeType == newChange.ChangeType)
                    {
                        if (null != uiit)
                        {
                            uiit.MergedChange = true;
                            uiit.MergedChangePos = pos;
                            uiit.MergedChangeOld = _changes[pos];
                        }
                        _changes[pos] = newChange;
                        bMergeSucess = true;
                    }
                    break;
                case SteelElementChangeType.kPropChanged:
                    // Property changes on one element merge only for the same parameter, so edits
                    // of two different parameters stay as two changes.
                    if (_changes[pos].ChangeType == newChange.ChangeType
                     && (_changes[pos] as ChangeInfo_PropertyChange).ParameterId == (newChange as ChangeInfo_PropertyChange).ParameterId) // built in parameter id is normalized enough
                    {
                        if (null != uiit)
                        {
                            uiit.MergedChange = true;
                            uiit.MergedChangePos = pos;
                            uiit.MergedChangeOld = _changes[pos];
                        }
                        _changes[pos] = newChange;
                        bMergeSucess = true;
                    }
                    break;
                case SteelElementChangeType.kTransformBy:
                    if (_changes[pos].ChangeType == newChange.ChangeType)
                    {
                        bMergeSucess = true;

                        // There are different merging methods
                        // When rotating, there are only MANY, many consecutively trsf changes - we 
                        // do not wish to keep  them all, we want Only the last that contains all others as inverse
                        if (SteelModelSyncState.Instance(_doc).DuringDragging)
                        {
                            if (null != uiit)
                            {
                                uiit.MergedChange = true;
                                uiit.MergedChangePos = pos;
                                uiit.MergedChangeOld = _changes[pos];
                            }

                            _changes[pos] = newChange;
                        }
                        else
                        {
                            // If not rotating, we keep both subsequent transformations and we accumulate their
                            // values 

                            ChangeInfo_Transform ciTransOld = _changes[pos] as ChangeInfo_Transform;
                            // The existing change object is kept and only its transform is
                            // replaced, so the undo record saves the old transform rather than the
                            // change.
                            if (null != uiit)
                            {
                                uiit.MergedChange = true;
                                uiit.MergedChangePos = pos;
                                uiit.MergedChangeTrf = ciTransOld.Transform;
                            }


                            // New times old applies the old transform first. An old rotation R
                            // followed by a new translation T is stored as T·R in the single
                            // change.
                            ciTransOld.Transform = (newChange as ChangeInfo_Transform).Transform.Multiply(ciTransOld.Transform);
                        }
                    }
                    break;
                case SteelElementChangeType.kSetUserPointPosition:
                    if (_changes[pos].ChangeType == newChange.ChangeType)
                    {
                        if (null != uiit)
                        {
                            uiit.MergedChange = true;
                            uiit.MergedChangePos = pos;
                            uiit.MergedChangeOld = _changes[pos];
                        }
                        bMergeSucess = true;
                        _changes[pos] = newChange;
                    }
                    break;
                case SteelElementChangeType.kJointDlgChange:
                    if (_changes[pos].ChangeType == newChange.ChangeType)
                    {
                        if (null != uiit)
                        {
                            uiit.MergedChange = true;
                            uiit.MergedChangePos = pos;
                            uiit.MergedChangeOld = _changes[pos];
                        }
                        _changes[pos] = newChange;
                        bMergeSucess = true;
                    }
                    break;
                default:
                    SCAssert.Assert(false, "Unimplemented change type merging");
                    break;
            }

            return bMergeSucess;
        }

        /// <summary>
        /// Apply a single change
        /// </summary>
        /// <param name="ci">Change to apply</param>
        /// <returns>true on success</returns>
        private bool ExecuteChange(ChangeInfo_BasicChange ci)
        {
            // Returns the result of the executed change. It is false for unknown types and for
            // user point changes, whose Execute result is not kept.
            bool res = false;

            FailureDefinitionId warningId = null;
            // Property changes act on this first target only, and any warning is posted against
            // it.
            Guid uid = ci.TargetSteelElementIds.FirstOrDefault();

            switch (ci.ChangeType)
            {
                // Every target is transformed, but res holds only the last element's result.
                case SteelElementChangeType.kTransformBy:
                    {
                        // apply to every targeted AS element
                        foreach (Guid g in ci.TargetSteelElementIds)
                        {
                            res = ChangesFromRvtImpl.TransformByImpl(_doc, g, (ci as ChangeInfo_Transform).Transform, AllowJointTransform);
                        }
                        break;
                    }
                case SteelElementChangeType.kSetUserPointPosition:
                    {
                        ci.Execute(_doc);
                        break;
                    }
                case SteelElementChangeType.kUpdateBeam:
                    {
                        res = ci.Execute(_doc);
                        break;
                    }
                case SteelElementChangeType.kPropChanged:
                    {
                        ChangeInfo_PropertyChange cp = ci as ChangeInfo_PropertyChange;
                        if (null != cp)
                        {
                            // SetParameterValueImpl may return a warning id, which is posted after
                            // the switch.
                            res = ChangesFromRvtImpl.SetParameterValueImpl(_doc, uid, cp.ParameterId, cp.ParameterValue, out warningId);
                            // We actually register changes from UI with an UI trick , so that we cache
                            // Note: Do not do for subcomponent, at the end of whatever command did this SC has nothing to do
                            // with it any more
                            RemoveUiTrickParamValue(uid, cp.ParameterId);
                        }
                        break;
                    }
                case SteelElementChangeType.kJointDlgChange:
                case SteelElementChangeType.kDelete:
                case SteelElementChangeType.kJointDesignModuleCheck:
                case SteelElementChangeType.kJointDesignModulePresize:
                case SteelElementChangeType.kJointDesignModuleUseDetailedTorsorsChanged:
                case SteelElementChangeType.kJointDesignModuleChanged:
                case SteelElementChangeType.kJointDesignParameterChanged:
                case SteelElementChangeType.kJointDesignEffortsChanged:
                case SteelElementChangeType.kCreateJoint:
                case SteelElementChangeType.kCreateCustomJoint:
                case SteelElementChangeType.kJointTypeOrInputChanged:
                case SteelElementChangeType.kCustomJointTypeOrInputChanged:
                    {
                        res = ci.Execute(_doc);
                        break;
                    }
                default:
                    SCAssert.Assert(false, "Unhandled Rvt change case - unknown change type");
                    break;
            }

            // A warning produced while applying the change is posted against the first target
            // element.
            if (null != warningId)
            {
                RvtExtWarnings.PostWarning(_doc, uid, warningId);
            }

            return res;
        }

        /// <summary>
        /// Register a joint dialog change in the pending changes of the document
        /// </summary>
        internal static void RegisterOrApplyJointDlgChange(Document doc, ChangeInfo_BasicChange ci)
        {
            // Adds the change to the document's own pending set through RegisterChange, which may
            // also run it at once. Without attachments the change is ignored.
            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(doc);
            if (null != sad)
            {
                sad.RevitChanges.RegisterChange(ci);
            }
        }

        /// <summary>
        /// Remove all pending changes
        /// </summary>
        internal void ClearChanges()
        {
            // Empties the pending changes and all per-change caches. _assoc, _rvtElemData and
            // Closure are left as they are.
            _changes.Clear();
            _mapObjMergeChanges.Clear();
            _uiTrickTransforms.Clear();
            _uiTrickParamValues.Clear();
            _calculatingIds.Clear();
        }

        /// <summary>
        /// Does this set contains any changes ?
        /// </summary>
        /// <returns></returns>
        internal bool Any()
        {
            return _changes.Any();
        }

        #endregion

        #region Ui Trick transforms/param setting

        /// <summary>
        /// Per-element record of the Revit id and the transform accumulated for display. Dispose of
        /// the owning set disposes that transform.
        /// </summary>
        internal class TrickTransforms
        {
            /// <summary>
            /// This is the revit id of the element experiencing trick on ui side
            /// </summary>
            public ElementId _rvtId;
            /// <summary>
            /// This transform represent how much of the trasnform did not reach the ui, also by its inverse it serves as undo ops storage
            /// cleared after recalc of the current dbtrans completes.
            /// </summary>
            public Transform _transform;
        }
        #endregion
        #region Task Interface

        /// <summary>
        /// Create task
        /// </summary>
        /// <returns>cloned version of this object if it has any pending changes</returns>
        internal IASTask GetTask()
        {
            // Returns null when nothing is pending. Otherwise it returns a copy with a fresh Id;
            // the copy has its own collections, so changes registered afterwards do not enter the
            // task.
            IASTask asTask = null;

            if (Any())
            {
                asTask = new ChangesFromRvt(this);
                asTask.Id = Guid.NewGuid();
            }
            return asTask;
        }

        /// <summary>
        /// Execute the pending changes synchronously.
        /// </summary>
        /// <param name="bPropagateChanges">Denotes that changes were external (&true;) 
        /// or as a consequence of AS recalc (&false;). Primary used for join attribute</param>        
        /// <returns>true if execute was successfull</returns>
        public override bool ExecuteSync(bool bPropagateChanges)
        {
            // DO NOT CHECK IF DOC IS IN TASK - might be in TaskMgr, and will block execution, causing a dead lock

            bool res = true;

            // A negative-determinant transform forces propagation even for recalc-driven runs, and
            // joint transforms are then disallowed.
            if (!bPropagateChanges)
            {
                // There is mirroring present on this set of changes, it needs to still propagate, however
                if (HasMirrorTransformChange)
                {
                    bPropagateChanges = true;
                }
            }

            AllowJointTransform = !bPropagateChanges;

            // With no document nothing runs and true is returned.
            if (null != _doc)
            {
                // Inside an open write transaction, all changes and the base execution join it.
                // Otherwise they run in a new transaction that is committed after base.Execute.
                if (FabricationOnlyTransaction.IsWriteTransactionStarted(_doc))
                {
                    foreach (ChangeInfo_BasicChange ci in _changes)
                    {
                        ExecuteChange(ci);
                    }

                    // Results of individual changes are ignored; only base.Execute decides the
                    // return value.
                    res &= base.Execute(bPropagateChanges);
                }
                else
                {
                    using (FabricationOnlyTransaction t = new FabricationOnlyTransaction(_doc, false, true, bPropagateChanges))
                    {
                        foreach (ChangeInfo_BasicChange ci in _changes)
                        {
                            ExecuteChange(ci);
                        }

                        res &= base.Execute(bPropagateChanges);

                        t.Commit();
                    }
                }
            }

            return res;
        }



        /// <summary>
        /// Execute the pending changes in a task transaction.
        /// </summary>
        /// <param name="bPropagateChanges">Denotes that changes were external (&true;) 
        /// or as a consequence of AS recalc (&false;). Primary used for join attribute</param>        
        /// <returns>true if execute was successfull</returns>
        public override bool Execute(bool bPropagateChanges)
        {
            bool res = true;

            // The out-of-process mode is not handled here and only asserts; the base execution
            // below still runs.
            if (SteelDwgSettingsManager.Instance.UsingOutOfProcessMechanismForDelayedCalculation)
            {
                SCAssert.Assert(false, "We should not get here anymore!");
            }
            else
            {
                if (!bPropagateChanges)
                {
                    // There is mirroring present on this set of changes, it needs to still propagate, however
                    if (HasMirrorTransformChange)
                    {
                        bPropagateChanges = true;
                    }
                }

                AllowJointTransform = !bPropagateChanges;

                // Unlike ExecuteSync, this transaction is created with the task itself and
                // committed before base.Execute runs.
                using (FabricationOnlyTransaction t = new FabricationOnlyTransaction(_doc, this, bPropagateChanges))
                {
                    foreach (ChangeInfo_BasicChange cic in _changes)
                    {
                        ExecuteChange(cic);
                    }

                    t.Commit();
                }
            }

            res &= base.Execute(bPropagateChanges);

            return res;
        }

        /// <summary>
        /// Collect AS ids of ui trick elements
        /// </summary>
        /// <returns>ids of AS elements affected by trick transform</returns>
        public override ISet<Guid> GetAffectedByUITrickElementIds()
        {
            // Returns the keys of this set's trick map as a new set.
            return _uiTrickTransforms.Keys.ToHashSet<Guid>();
        }


        public override string GetInfo()
        {
            string s = base.GetInfo();
            if (null == s)
            {
                s = "";
            }

            // Lists at most eleven change types. After the eleventh it appends "and others" and
            // stops.
            s += ", Change(s): ";
            if (null == _changes || !_changes.Any())
            {
                s += "None";
            }
            else
            {
                int i = 0;
                foreach (ChangeInfo_BasicChange change in _changes)
                {
                    s += $" {change.ChangeType}";
                    i++;
                    if (i > 10)
                    {
                        s += " and others";
                        break;
                    }
                }
            }

            return s;
        }

        private bool HasMirrorTransformChange
        {
            get
            {
                bool b = false;
                foreach (ChangeInfo_BasicChange change in _changes)
                {
                    ChangeInfo_Transform ct = change as ChangeInfo_Transform;
                    if (null != ct)
                    {
                        // A negative determinant means the transform includes a reflection;
                        // scaling X by -1 gives -1.
                        if (ct.Transform.Determinant < 0)
                        {
                            b = true;
                            break;
                        }
                    }
                }
                return b;
            }
        }
        /// <summary>
        /// Build Closure used to build and sync changes between Revit and custom AS document
        /// </summary>
        public override HashSet<Guid> BuildClosure(bool bBasicClosureOnly)
        {
            HashSet<Guid> hsRes = new HashSet<Guid>();

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (null != sad)
            {
                // Each pending change reports the elements it touches to the closure helper. The
                // basic closure is always returned; support elements are added, and stored in
                // Support, only for a full closure.
                RegenClosure closurehelper = new RegenClosure(sad, true);

                // report all pending changes so they get integrated in the closure
                if (_changes != null)
                {
                    foreach (ChangeInfo_BasicChange cc in _changes)
                    {
                        cc.ReportChanges(closurehelper);
                    }
                }


                IEnumerable<Guid> baseClosure = closurehelper.getBasicRegenClosure();
                hsRes.UnionWith(baseClosure);

                if (!bBasicClosureOnly)
                {
                    IEnumerable<Guid> closureSupp = closurehelper.getClosureSupport();
                    if (null != closureSupp)
                    {
                        Support = new HashSet<Guid>(closureSupp);
                        hsRes.UnionWith(closureSupp);
                    }
                }
            }

            return hsRes;
        }

        /// <summary>
        /// Build Task data
        /// </summary>
        public override void BuildTaskData()
        {
            // A set containing any delete skips the closure assertion at the end.
            bool bContainsDeleteOperations = false;
            if (_changes != null)
            {
                foreach (ChangeInfo_BasicChange cc in _changes)
                {
                    bContainsDeleteOperations |= (cc.ChangeType == SteelElementChangeType.kDelete);
                }
            }

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (null != sad)
            {
                // The default material name and id come from the attachment document's defaults
                // provider, and BinaryData writes them.
                DefaultSteelMaterial = sad.DefProvider.DefaultMaterial;
                DefaultSteelMaterialId = sad.DefProvider.DefaultMaterialId;
            }
            // The full closure, support included, is resolved into an increment whose binary form
            // becomes Closure.
            HashSet<Guid> affectedByChanges = BuildClosure(false);

            SteelModelChangesIncrement incrementSummary = new SteelModelChangesIncrement(affectedByChanges);
            incrementSummary.ResolveChanges(_doc, true);

            Closure = incrementSummary.GetBinaryData();

            // This is store after the BuildClosure method because we need the extended data to be correctly synced up with the 
            // changes applied to the document.
            if (null != sad)
            {
                _assoc = new Dictionary<Guid, ElementId>();
                // The map is rebuilt on each call, and only closure elements with a valid Revit id
                // get an association.
                foreach (Guid uid in affectedByChanges)
                {
                    ElementId rvtId = sad.RevitLink.GetRevitId(uid);
                    if (rvtId != ElementId.InvalidElementId)
                    {
                        _assoc[uid] = rvtId;
                    }
                }
            }

            if (!(bContainsDeleteOperations))
            {
                SCAssert.Assert(null != Closure, "Why do we have an empty closure?!");
            }
        }

        /// <summary>
        /// Collect the revit ids of the main elements affected by ui trick transforms
        /// </summary>
        internal HashSet<ElementId> GetTrickedIds()
        {
            HashSet<ElementId> hsRes = new HashSet<ElementId>();

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (null != sad)
            {
                // main element/sub element handling
                foreach (var kvp in _uiTrickTransforms)
                {
                    // Trick entries may be subelements, so each is mapped to its main element
                    // before the Revit id lookup. Several subelements of one main element yield
                    // one id.
                    Guid uidME = sad.SubelementsInfo.GetMainElement(kvp.Key);
                    ElementId rvtId = sad.RevitLink.GetRevitId(uidME);
                    if (ElementId.InvalidElementId != rvtId)
                    {
                        hsRes.Add(rvtId);
                    }
                }
            }
            return hsRes;
        }
        internal void StoreCalculatingRvtIds(HashSet<Guid> uids)
        {
            if (null != _doc)
            {
                SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
                if (null != sad)
                {
                    // The previous set is cleared only when attachments exist; without a document
                    // or attachments it is left as it was.
                    _calculatingIds.Clear();
                    foreach (Guid uid in uids)
                    {
                        // Only Get Main Elements, otherwise we get subelements, not in our Revit doc.
                        Guid uidME = sad.SubelementsInfo.GetMainElement(uid);
                        ElementId rvtId = sad.RevitLink.GetRevitId(uidME);
                        if (rvtId != ElementId.InvalidElementId)
                        {
                            _calculatingIds.Add(rvtId);
                        }
                    }
                }
            }
        }
        internal void RemoveCalculatingRvtIds()
        {
            _calculatingIds.Clear();
        }
        internal HashSet<ElementId> GetCalculatingRvtIds()
        {
            // Returns the live set, not a copy, so later Store or Remove calls change what callers
            // hold.
            return _calculatingIds;
        }

        internal bool ElementHasPendingChanges(ElementId elemId)
        {
            bool retVal = false;

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
            if (sad == null)
            {
                SCTrace.WriteInProcessDebug("ElementHasPendingChanges()  sad = NULL");
                return retVal;
            }

            RvtExtLink rvtExtLink = sad.RevitLink;
            if (rvtExtLink == null)
            {
                SCTrace.WriteInProcessDebug("ElementHasPendingChanges()  rvtExtLink = NULL");
                return retVal;
            }

            // Maps the Revit id to its AS guid and returns true as soon as any change targets that
            // guid. A subelement change counts only if its own guid matches.
            foreach (ChangeInfo_BasicChange cic in _changes)
            {
                Guid guidME = rvtExtLink.GetExtUniqueId(elemId);
                if (cic.TargetSteelElementIds.Contains(guidME))
                {
                    SCTrace.WriteInProcessDebug("ElementHasPendingChanges()  Found change for element");
                    retVal = true;
                    break;
                }
                else
                {
                    SCTrace.WriteInProcessDebug("ElementHasPendingChanges()  No changes found for element");
                }
            }

            return retVal;
        }

        internal HashSet<ElementId> SetupCalculatingElements()
        {
            var calculatingIds = new HashSet<ElementId>();

            // Uses the basic closure only, so support elements are not marked as calculating. The
            // returned set is the live calculating set.
            var closureElementUids = BuildClosure(bBasicClosureOnly: true);
            if (null != closureElementUids)
            {
                StoreCalculatingRvtIds(closureElementUids);
            }

            calculatingIds = GetCalculatingRvtIds();

            return calculatingIds;
        }
        internal void SetupRvtGeometrySnapshot()
        {
            if (null != _doc)
            {
                SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(_doc);
                if (null != sad)
                {
                    RvtExtLink rvtExtLink = sad.RevitLink;
                    // For each calculating element, snapshots the coordinate system, the material,
                    // and the medium and fine modelers with their start matrices, keyed by AS
                    // guid. Invalid ids are skipped, existing entries are overwritten, and entries
                    // for other elements are kept.
                    foreach (ElementId id in _calculatingIds)
                    {
                        if (null == id || id == ElementId.InvalidElementId) { continue; /* Why would we have such elem ids?? */}
                        Element e = _doc.GetElement(id);

                        Guid guidId = rvtExtLink.GetExtUniqueId(id);

                        ExternalConElemenImpl rvtImpl = new ExternalConElemenImpl(guidId, e, _doc);
                        Matrix3d matStart2WCSMedium = null;
                        Matrix3d matStart2WCSFine = null;

                        IModeler modMedium = rvtImpl.GetModelerImpl(RevitModeler.ModelerType, BodyContext.eBodyContext.kInternalGeniusModelerMedium, true, out matStart2WCSMedium);
                        IModeler modFine = rvtImpl.GetModelerImpl(RevitModeler.ModelerType, BodyContext.eBodyContext.kInternalGeniusModelerFine, true, out matStart2WCSFine);
                        var data = new RvtElementData();
                        data.matStart2WCSMedium = matStart2WCSMedium;
                        data.modelerMedium = modMedium;
                        data.matStart2WCSFine = matStart2WCSFine;
                        data.modelerFine = modFine;
                        data.CS = rvtImpl.CS;
                        data.Material = rvtImpl.Material;
                        RvtElemData[guidId] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot of one Revit element's geometry for the AS side. BinaryData writes its fields
        /// in the order CS, Material, medium matrix, medium modeler, fine matrix, fine modeler.
        /// </summary>
        internal class RvtElementData
        {
            public Matrix3d CS;
            public string Material;
            public Matrix3d matStart2WCSMedium;
            public IModeler modelerMedium;
            public Matrix3d matStart2WCSFine;
            public IModeler modelerFine;
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so the owned objects are disposed only once.
        /// </summary>
        bool disposedValue = false; // To detect redundant calls

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Owned transforms, parameter values and change objects are disposed only for an
                // explicit dispose. The fields are set to null in both cases, and the base class
                // is always called.
                if (disposing)
                {
                    // remove Revit transform objects that are of local propriety of this change set
                    if (null != _uiTrickTransforms)
                    {
                        foreach (var kvp in _uiTrickTransforms)
                        {
                            kvp.Value._transform.Dispose();
                            kvp.Value._transform = null;
                        }
                    }
                    if (null != _uiTrickParamValues)
                    {
                        foreach (var kvp in _uiTrickParamValues.Values)
                        {
                            if (null != kvp)
                            {
                                foreach (var kvp2 in kvp.Values)
                                {
                                    kvp2.Dispose();
                                }
                            }
                        }
                    }
                    if (null != _changes)
                    {
                        foreach (var change in _changes)
                        {
                            change.Dispose();
                        }
                    }
                }
                _changes = null;
                _mapObjMergeChanges = null;
                _uiTrickTransforms = null;
                _uiTrickParamValues = null;
                _calculatingIds = null;

                _assoc = null;

                _doc = null;
                disposedValue = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
