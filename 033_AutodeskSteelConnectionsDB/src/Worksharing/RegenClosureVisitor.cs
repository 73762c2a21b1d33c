using System.Collections.Generic;
using System.Linq;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Modelling;

using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB.Worksharing
{
    /// <summary>
    /// Method Visitor that builds a closure of items in regen
    /// Given a set of changed items, we want to build the closure of items that are to be affected by the change
    /// 
    /// Closuure definition:
    /// 1. Deleted / Erased items:
    ///     given a deleted item, all dependants need to be updated
    ///     note: we don't have to update the delete item, as this already happened
    /// 
    /// 2. Items that had a 'hard' change (changes under the Fabrication Object broker)
    ///     given a changed item, all dependents need to be updated as well
    ///     additionally, the item needs to be updated
    ///     note: the dependant is still considered a dependant as an item in the dependency chain changed
    /// 
    /// 3. Items that had a 'hard feature' change (non-geometry features - ex. hole traversing)
    ///     given a changed item, dependent collections of the newly changed item need to be updated 
    ///     note: driven bolt, driven weld, driven joints, driven features of the driving object will not be updated - these are via geometry
    ///     driven materials, driven profiles and driven execution types will be updated
    ///         as these drive the sync params, the names and other properties
    ///         note: in this case, only the item will change - not its dependants
    ///     note: the item will also be notified - this is important for the Atomic Element
    /// 
    /// 4. Items that had a 'soft / weak feature' change (non-geometry features that do not change the geometry - ex. exposed)
    ///     note: this will never affect Fabrication objects
    ///     following the 'Driven Object' tree:
    ///         driven bolts, driven welds, driven joints and driven profiles all need to be updated (the Driven Object tree (ex. WeldBuildNew) does not know pattern changes)
    ///         Patterns, Means and Joints also update the Sync params (they are drivers)
    /// 
    /// 5. Notification
    ///     some objects need to just be notified - the update depends on each owner / driver
    ///     ex. MaterialGroup and Profile, as they will have been updated already
    ///     this type is meant to reduce computations in downstream visitor operations
    /// 
    /// 6. Support
    ///     this doesn't change anything, but will ensure an object is in the regen map - relevant for warnings / etc
    ///     
    /// Exclusions
    /// 1. Dependants of Picked points
    ///     this is never a cross link dependency - as in getting a picked point does not pull back on the Fabrication dependency chain
    ///     so, they are not loaded anywhere - its assumed that everything they need is loaded - ex UserDefinedPoint, UserDefinedCoordinateSystem, UserDefinedLine, UserDefinedCurves with points
    ///     updating them is enough - Curves with points (which actually use picked points), UDLines, AxisPoint, CoordinateNode
    /// </summary>
    class RegenClosureVisitor : Autodesk.AdvanceSteel.Modelling.VisitorBase
    {
        // private variables
        private SteelAttDocument _att = null;                       // the ATT doc - important for methods, which now require it
        /// <summary>
        /// Reason being pushed through the graph for the item being visited; each visit method
        /// tests it against the flags already on _regenInfo to pick one branch.
        /// </summary>
        private RegenInfo.eRegenReason _regenReason;
        /// <summary>
        /// Flags on _regenInfo._reason record what has already been done for this item. Every
        /// branch ORs in its own flag plus the weaker ones it covers, so a later visit with an
        /// equal or weaker reason returns at the first matching guard.
        /// </summary>
        private RegenInfo _regenInfo = null;                        // current regen info
        /// <summary>
        /// Shared with the caller and written in place. A Guid added here is expected to be visited
        /// later with the reason stored against it, which is how the closure grows.
        /// </summary>
        private Dictionary<System.Guid, RegenInfo.eRegenReason> _newItems2Process = null;   // items still to be processed, with the accumulated regen reason
        /// <summary>
        /// A null set switches off every "build upstream" block, because ShouldBuildSupport tests
        /// this field. Items still reach the set through AddSupportItem only when it is non-null.
        /// </summary>
        private HashSet<System.Guid> _supportItems = null;          // items to build during regen as buildonly (no geometry updates)

        /// <summary>
        /// True when the caller passed a support set. All optional support-item gathering sits
        /// behind this check.
        /// </summary>
        private bool ShouldBuildSupport { get { return null != _supportItems; } }

        /// <summary>
        /// Nothing here validates the arguments. att is needed by the DependenciesUtils and
        /// HelperMethods lookups, and regenInfo and newItems2Process are written by every visit.
        /// </summary>
        public RegenClosureVisitor(SteelAttDocument att, RegenInfo.eRegenReason rr, RegenInfo regenInfo, Dictionary<System.Guid, RegenInfo.eRegenReason> newItems2Process, HashSet<System.Guid> supportItems)
        {
            _att = att;
            _regenReason = rr;
            _regenInfo = regenInfo;
            _newItems2Process = newItems2Process;
            _supportItems = supportItems;
        }

        #region Fabrication Objects
        /// <summary>
        /// Reasons are tried strongest first: erased, hard change, notify, support. Each tier
        /// returns early if _regenInfo already holds that tier's flag, so a second visit never
        /// repeats work a stronger visit has done.
        /// </summary>
        public override void visit_AutoConstructionObject(AutoConstructionObject obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // The cast assumes every AutoConstructionObject is a PassiveConstructionObject; if
                // one is not, the cast throws.
                IEnumerable<System.Guid> allDependants = DependenciesUtils.GetAllDriven((PassiveConstructionObject)obj, _att);         // enumurates all the dependants
                // Dependants are queued as erased, so they get the strongest treatment in their
                // own visit.
                foreach (System.Guid uid in allDependants)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // update hard feature changed, for drivers
                IEnumerable<System.Guid> allDrivers = DependenciesUtils.GetAllDrivers(obj, _att);
                // Drivers of an erased item are queued only as hard feature changes, so they
                // rebuild features and sync data rather than geometry.
                foreach (System.Guid uid in allDrivers)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardFeatureChanged);

                // notify a driver
                AddDriverJointAsErase(obj);         // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // kAll marks every tier as done, so any later visit of this item with any reason
                // returns at the first guard.
                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;          // no priority is needed, as we completely rebuild the tree
                return;
            }

            // Reached only when the item has not been handled as erased. If a hard change is
            // already recorded, the weaker tiers below would add nothing new.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 2. Hard Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // These dependants are queued with kErased, the same reason the erased branch
                // above uses.
                IEnumerable<System.Guid> allDependants = DependenciesUtils.GetAllDriven((PassiveConstructionObject)obj, _att);         // enumurates all the dependants
                foreach (System.Guid uid in allDependants)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // update hard feature changed, for drivers
                IEnumerable<System.Guid> allDrivers = DependenciesUtils.GetAllDrivers(obj, _att);
                // Drivers get kHardFeatureChanged here too, so the erased and hard-change paths
                // treat drivers the same way.
                foreach (System.Guid uid in allDrivers)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardFeatureChanged);

                // notify a driver
                AddDriverJointAsNotify(obj);         // notify the driving object - it will then see the changed item as a custom object and it will take all the downstream actions for it 

                // set the new regen info - a hard change implies a notify is needed
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;          // no priority is needed, as we completely rebuild the tree downstream
                // kNotify and kSupport are set together with kHardChange, so later notify or
                // support visits of this item stop at their guards.
                return;
            }

            // The notify guard follows the hard-change tier, so a notify recorded earlier blocks
            // only notify and support visits.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kNotify) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 3. Notify - because the surviving object depends on the changed one
            // driven dependencies don't need an update
            if ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0)
            {
                // notify a driver
                AddDriverJointAsNotify(obj);         // notify the driving object - it will then see the changed item as a custom object and it will take all the downstream actions for it 

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // Dependants and drivers are added only as support items here. They are
                    // rebuilt without a geometry update, and only when a support set was supplied.
                    IEnumerable<System.Guid> allDependants = DependenciesUtils.GetAllDriven((PassiveConstructionObject)obj, _att);         // enumurates all the dependants
                    foreach (System.Guid uid in allDependants)
                        AddSupportItem(uid);

                    // Drivers here come from the single-argument GetAllDrivers, the same call the
                    // erased and hard-change branches use.
                    IEnumerable<System.Guid> allDrivers = DependenciesUtils.GetAllDrivers(obj, _att);                // gets all the dependency items
                    foreach (System.Guid uid in allDrivers)
                        AddSupportItem(uid);
                }

                // set the new regen info - a notify implies a support as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;          // no priority is needed, as we completely rebuild the tree downstream
                // Notify implies support, so a later support-only visit of this item is skipped.
                return;
            }

            // Support is the weakest tier, so once it is set no reason can make this object do
            // more unless a stronger flag arrives.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 4. Support 
            // build the entire chain (dependants only)
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // add dependants only
                IEnumerable<System.Guid> allDependants = DependenciesUtils.GetAllDriven((PassiveConstructionObject)obj, _att);         // enumurates all the dependants
                // The support tier adds only dependants, never drivers. AddSupportItem needs no
                // ShouldBuildSupport check here, but it does write the support reason into the
                // shared map.
                foreach (System.Guid uid in allDependants)
                    AddSupportItem(uid);

                // set the new regen info - dependants only
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;          // no priority is needed, as we completely rebuild the tree downstream
                // A request with none of the four handled flags falls through to the assert below
                // and changes nothing.
                return;
            }

            // shouldn't be here
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }
        #endregion

        #region Construction Elements
        /// <summary>
        /// External elements only pass changes to their driven joints, through GetDrivenJoints(obj,
        /// false). Features, bolts and welds are not gathered for this type.
        /// </summary>
        public override void visit_ExternalConElement(ExternalConElement obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // all dependants will need to be updated
                // DependenciesUtils.GetAllDriven returns only the Joint dependants
                // in this case, we can safely not need to update the means on the joints
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // false asks for all driven joints, not only the weld-driven ones; the atomic
                // element branch uses true to pick the weld subset.
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // notify a driver
                AddDriverJointAsErase(obj);                // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;          // hard feature change means to update the sync param, and name (among other potential items)
                // The erased branch sets every flag except notify and weak feature change, so a
                // later notify visit can still get through the notify-related branches.
                return;
            }

            // A hard change already recorded makes this visit redundant, including for an erase
            // reason that arrived after it.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 2. Hard change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // all dependants will need to be updated
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // Dependant joints are gathered the same way as in the erased branch, but queued
                // as hard changes instead of erasures.
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsNotify(obj);

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kSupport;          // hard feature change means to update the sync param, and name (among other potential items)
                // kHardFeatureChanged is recorded along with the hard change, so the hard-feature
                // tier below returns at its guard on a later visit.
                return;
            }

            // This tier blocks only repeated hard-feature visits; a weaker notify reason arriving
            // later falls through to the support guard.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)  // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 3. Hard Feature Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardFeatureChanged & _regenReason) != 0)
            {
                // surviving items will need to be updated
                AddDriverJointAsNotify(obj);

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // A set is used so a joint listed twice is added once.
                    HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                    // Joints driven by this element are only supported, not changed, on a hard
                    // feature change.
                    allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));      // build the support items for the joint dependants
                    foreach (System.Guid uid in allDependantsUid)
                        AddSupportItem(uid);  
                }

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kSupport;          // hard feature change means to update the sync param, and name (among other potential items)
                return;
            }

            // Support is the last tier, and it adds nothing beyond the flag.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // 4. Soft Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;  
                // No dependants are touched for a support-only reason.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// Atomic elements own features, bolts, welds and joints, so this method fans out furthest.
        /// The order of the tiers matches the other visit methods.
        /// </summary>
        public override void visit_AtomicElement(AtomicElement obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // Features that need updating
                // all dependants will need to be updated
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // Features and joints of an erased element are queued as erased, so each of them
                // removes or rebuilds what hangs off this element.
                allDependantsUid.UnionWith(DependenciesUtils.GetFeatures(obj, _att));
                // GetDrivenJoints(obj, false) returns all driven joints, weld-driven ones
                // included.
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // update erase for driven welds
                HashSet<System.Guid> drivenBoltsWelds = new HashSet<System.Guid>();
                // Bolts and welds are queued separately with kHardChange, a weaker reason than
                // their siblings get, so their own visits rebuild geometry instead of handling an
                // erase.
                drivenBoltsWelds.UnionWith(DependenciesUtils.GetDrivenBolts(obj));
                // A weld that is also a driven joint sits in both sets. AddNewlyChangedItem ORs
                // the reasons, so it ends up carrying both kErased and kHardChange.
                drivenBoltsWelds.UnionWith(DependenciesUtils.GetDrivenWelds(obj));
                foreach (System.Guid uid in drivenBoltsWelds)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsErase(obj);                // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;          // no priority is needed, as we completely rebuild the tree
                // Return here so that none of the weaker tiers run for an erased element.
                return;
            }

            // A hard change already recorded covers every tier below, because that branch sets all
            // five weaker flags.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 2. Hard change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // Features that need updating
                // all dependants will need to be updated
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // Features, bolts and joints get a hard change; driven welds are kept out of this
                // set.
                allDependantsUid.UnionWith(DependenciesUtils.GetFeatures(obj, _att));
                // The bolts that depend on this element are added to the hard-change set.
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenBolts(obj));
                // note: driven welds are not yet known to existing welder seam, so this is undependable
                // beware: just because the bolt moves the weld might have already regen'ed and we might not be receiving a notification
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));
                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsNotify(obj);         // notify the driving object - it will then see the changed item as a custom object and it will take all the downstream actions for it 

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // Driven welds are only supported here, so they are built without being queued
                    // as changed.
                    IEnumerable<System.Guid> drivenWelds = DependenciesUtils.GetDrivenWelds(obj);
                    foreach (System.Guid uid in drivenWelds)
                    {
                        // build the newly created ones so that they have G_SHAPEs if needed (they don't automatically create G_SHAPE)
                        AddSupportItem(uid);
                    }
                }

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;          // a hard feature change also updates what a soft change would (bolts and welds need to be updated and re-created) 
                return;
            }

            // Past this guard, neither an erase, a hard change nor a hard feature change has been
            // recorded for this element.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)  // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 3. Hard Feature Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardFeatureChanged & _regenReason) != 0)
            {
                // all dependants will need to be updated
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // Features and bolts are pushed as hard changes even though the element only had a
                // feature change, since they depend on its features.
                allDependantsUid.UnionWith(DependenciesUtils.GetFeatures(obj, _att));
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenBolts(obj));

                // note: driven welds - if we're in connection operation driven welds are not in the tree yet - in this case, need to be careful
                IEnumerable<System.Guid> allDriverWeldItems = DependenciesUtils.GetDrivenJoints(obj, true);    // need to update the welds first
                // The weld-driven joints join the set that is queued as hard changes.
                allDependantsUid.UnionWith(allDriverWeldItems);

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsNotify(obj);         // notify the driving object - it will then see the changed item as a custom object and it will take all the downstream actions for it 

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // note here: joints not driven by welds
                    IEnumerable<System.Guid> allDriverjointItems = DependenciesUtils.GetDrivenJoints(obj, false);    // all the joints (weld and non-weld) of the driving object - it should be that when a non joint-driving hole type patterns moves, this needs an update

                    // defined as all joints minus weld dependants
                    HashSet<System.Guid> nonWeldJoints = new HashSet<System.Guid>();
                    // Example: all joints {A, B, C}, weld-driven {B}. The set becomes {A, C}. B
                    // was already queued as a hard change above, and A and C are only supported.
                    nonWeldJoints.UnionWith(allDriverjointItems);
                    // ExceptWith removes the weld-driven joints so that none of them is both
                    // changed and merely supported from this branch.
                    nonWeldJoints.ExceptWith(allDriverWeldItems);

                    // build those upstream
                    foreach (System.Guid uid in nonWeldJoints)
                        AddSupportItem(uid);
                
                    // we still need to create any welds that may have been created
                    IEnumerable<System.Guid> drivenWelds = DependenciesUtils.GetDrivenWelds(obj);
                    foreach (System.Guid uid in drivenWelds)
                    {
                        // build the newly created ones so that they have G_SHAPEs if needed (they don't automatically create G_SHAPE)
                        AddSupportItem(uid);
                    }
                }

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;          // a hard feature change also updates what a soft change would (bolts and welds need to be updated and re-created) 
                // Return so a hard feature change never also runs the weak/notify tier.
                return;
            }

            // Every branch that sets kWeakFeatureChanged also sets kHardFeatureChanged, which
            // returns at the guard above. The assert checks that this still holds.
            SCAssert.Assert((_regenInfo._reason & RegenInfo.eRegenReason.kWeakFeatureChanged) == 0, "We are wasting time here");    // shouldn't have gotten here if this is set (same as hard feature change)

            // 4. Weak (Soft) Feature Change and Notify 
            if (((RegenInfo.eRegenReason.kWeakFeatureChanged & _regenReason) != 0) || ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0))
            {
                // notify a driver
                AddDriverJointAsNotify(obj);

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // weak / soft change - update all drivers, e.g. if non jointdriving materialgroup type patterns change 
                    // reference: DependenciesUtils.GetBoltHoles - drivers of the joints
                    HashSet<System.Guid> allUpDependantsUid = new HashSet<System.Guid>();
                    // Features, bolts and all joints are supported so that they exist in the regen
                    // map, without changes to their geometry.
                    allUpDependantsUid.UnionWith(DependenciesUtils.GetFeatures(obj, _att));
                    // Bolts driven by this element go into the same support set.
                    allUpDependantsUid.UnionWith(DependenciesUtils.GetDrivenBolts(obj));
                    // false again means every driven joint, weld-driven or not.
                    allUpDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                    // update as changed the atomic element and all features in its tree (since it will be the driver)
                    foreach (System.Guid uid in allUpDependantsUid)
                        AddSupportItem(uid);

                    // driven welds are newly created welds with no nonjoints drivers
                    IEnumerable<System.Guid> drivenWelds = DependenciesUtils.GetDrivenWelds(obj);
                    // Driven welds are added separately; the joint calls above do not list them.
                    foreach (System.Guid uid in drivenWelds)
                    {
                        // build the newly created ones so that they have G_SHAPEs if needed (they don't automatically create G_SHAPE)
                        AddSupportItem(uid);
                    }
                }

                // set the new regen info - a weak change is also a notify (notify means to just update the sync params, and priority gets updated with a soft change)
                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                // Return so a weak change does not fall through to the support-only tier.
                return;
            }  

            // Only a support-only reason gets past this point.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // 5. Soft Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // Features that need updating
                // all dependants will need to be updated
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // Support for an atomic element covers its features only; bolts, welds and joints
                // are not added.
                allDependantsUid.UnionWith(DependenciesUtils.GetFeatures(obj, _att));

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddSupportItem(uid);

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;          // hard feature change means to update the sync param, and name (among other potential items)
                // Return after recording support for the features.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }
        #endregion

        #region Model Elements
        /// <summary>
        /// User-defined points only drive joints, so every branch works on GetDrivenJoints results.
        /// </summary>
        public override void visit_UserDefinedPoint(UserDefinedPoint obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // UserDefinedPoint is driving joints.
            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // A set keeps duplicate joint ids out of the loop below.
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // All driven joints, weld-driven or not, are queued as erased.
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // notify a driver
                AddDriverJointAsErase(obj);                // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;          // no priority is needed, as we completely rebuild the tree
                // Return after kAll so no weaker tier runs for an erased point.
                return;
            }

            // A hard change already recorded covers all weaker tiers, since that branch sets their
            // flags.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 2. Hard change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // The hard-change branch uses the same joint set as the erased one, with a weaker
                // reason.
                HashSet<System.Guid> allDependantsUid = new HashSet<System.Guid>();
                // false again includes weld-driven joints.
                allDependantsUid.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDependantsUid)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsNotify(obj);         // notify the driving object - it will then see the changed item as a custom object and it will take all the downstream actions for it 

                // set the new regen info - a hard change requires a hard feature change, weak, and support as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;          // a hard feature change also updates what a soft change would (bolts and welds need to be updated and re-created) 
                // Return after recording the hard change and every weaker flag.
                return;
            }

            // Stops repeat hard-feature visits and, through the flags a hard-feature visit sets,
            // later weak or notify visits as well.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)  // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 3. Hard Feature Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardFeatureChanged & _regenReason) != 0)
            {
                // Only weld-driven joints get a change reason on a hard feature change; the rest
                // become support items below.
                HashSet<System.Guid> allDriverWeldItems = new HashSet<System.Guid>();
                // weldIds is kept for the ExceptWith below, so it must be the same weld-driven set
                // that was queued as changed.
                IEnumerable<System.Guid> weldIds = DependenciesUtils.GetDrivenJoints(obj, true);
                // The weld-driven ids are copied into a set before queuing.
                allDriverWeldItems.UnionWith(weldIds);
                // update as changed the surviving item dependants
                foreach (System.Guid uid in allDriverWeldItems)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsNotify(obj);         // notify the driving object - it will then see the changed item as a custom object and it will take all the downstream actions for it 

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // The full joint list, from which the weld-driven subset is removed next.
                    IEnumerable<System.Guid> allDriverjointItems = DependenciesUtils.GetDrivenJoints(obj, false);    // all the joints (weld and non-weld) of the driving object - it should be that when a non joint-driving hole type patterns moves, this needs an update

                    // defined as all joints minus weld dependants
                    HashSet<System.Guid> nonWeldJoints = new HashSet<System.Guid>();
                    // Example: joints {P, Q}, weld-driven {Q}. Q is changed above and P is only
                    // supported.
                    nonWeldJoints.UnionWith(allDriverjointItems);
                    // The subtraction uses the same weldIds that were queued as changed above.
                    nonWeldJoints.ExceptWith(weldIds);

                    // build those upstream
                    foreach (System.Guid uid in nonWeldJoints)
                        AddSupportItem(uid);
                }

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;          // a hard feature change also updates what a soft change would (bolts and welds need to be updated and re-created) 
                // Return so the weak tier and its assert are never reached after a hard feature
                // change.
                return;
            }

            // Every path that sets the weak flag also sets the hard-feature flag and so returns
            // earlier. The assert checks that this still holds.
            SCAssert.Assert((_regenInfo._reason & RegenInfo.eRegenReason.kWeakFeatureChanged) == 0, "We are wasting time here");    // shouldn't have gotten here if this is set (same as hard feature change)

            // 4. Weak (Soft) Feature Change and Notify 
            if (((RegenInfo.eRegenReason.kWeakFeatureChanged & _regenReason) != 0) || ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0))
            {
                // notify a driver
                AddDriverJointAsNotify(obj);

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // Note: as the driven is the joint list, i.e. DependenciesUtils.GetSoftDrivers(obj); is actually the same as DependenciesUtils.GetDrivenJoints(obj, false); as they're 1-1 
                    HashSet<System.Guid> drivenJointItems = new HashSet<System.Guid>();
                    // For points, the driven joints are the full dependant list, so no separate
                    // feature, bolt or weld sets are gathered.
                    drivenJointItems.UnionWith(DependenciesUtils.GetDrivenJoints(obj, false));

                    // update as changed the atomic element and all features in its tree (since it will be the mmBolt driver)
                    foreach (System.Guid uid in drivenJointItems)
                        AddSupportItem(uid);
                }

                // set the new regen info - a weak change is also a notify (notify means to just update the sync params, and priority gets updated with a soft change)
                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                // Return so a weak or notify reason does not also run the support-only tier.
                return;
            }

            // Only a support-only reason passes this point.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // 4. Soft Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                // Support adds no dependants for a point.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// Relations are read before any guard, so obj must be non-null; there is no null check
        /// here.
        /// </summary>
        public override void visit_FoldedPlate(FoldedPlate obj)
        {
            // folded plate calls the Plate regen afterwards

            HashSet<System.Guid> allPlatesFromRelations = new HashSet<System.Guid>();
            // Each fold relation is queued under its own unique id.
            PlateFoldRelation[] relations = obj.GetAllFoldRelations();
            // GetUniqueId is taken from each relation, and the set removes duplicates.
            allPlatesFromRelations.UnionWith(relations.Select(x => x.GetUniqueId()));

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // Erasing a folded plate erases its relations. _regenInfo._reason is not set here;
                // the flags come from visit_Plate below.
                foreach (System.Guid uid in allPlatesFromRelations)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // No driving joint //
            }
            else
            {
                // The early returns in this method skip the visit_Plate call at the end as well.
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                    return;

                // 2. Hard change - because the surviving object depends on the changed one
                if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
                {
                    // Relations get the same hard change as the plate.
                    foreach (System.Guid uid in allPlatesFromRelations)
                        AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);
                }
                else
                {
                    // Any feature or notify flag already recorded ends the visit, plate pass
                    // included.
                    if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0 // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                        || (_regenInfo._reason & RegenInfo.eRegenReason.kWeakFeatureChanged) != 0
                        || (_regenInfo._reason & RegenInfo.eRegenReason.kNotify) != 0)
                        return;

                    // 3. Hard Feature Change - because the surviving object depends on the changed one
                    // 4. Weak Feature Change - because the surviving object depends on the changed one
                    if (((RegenInfo.eRegenReason.kHardFeatureChanged & _regenReason) != 0) || ((RegenInfo.eRegenReason.kWeakFeatureChanged & _regenReason) != 0) || ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0))
                    {
                        // Feature changes and notifies on the plate reach the relations only as
                        // notifies.
                        foreach (System.Guid uid in allPlatesFromRelations)
                            AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kNotify);
                    }
                }
            }

            // The plate logic runs last, so the relations are queued before the plate's own tiers
            // set the flags on _regenInfo.
            visit_Plate((Plate)obj);
        }

        /// <summary>
        /// Changes on a relation go up to its parent folded plate, which in turn queues all of its
        /// relations through visit_FoldedPlate. The flag guards on each item are what keep this
        /// from repeating.
        /// </summary>
        public override void visit_PlateFoldRelation(PlateFoldRelation obj)
        {
            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // There is no null check in this method; obj and FoldedPlateParent are used as they
            // are.
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // Folded Plate is the parent of the relation
                FoldedPlate foldedPlateParent = obj.FoldedPlateParent;

                // The parent plate is queued as erased when one of its relations is erased.
                AddNewlyChangedItem(foldedPlateParent.GetUniqueId(), RegenInfo.eRegenReason.kErased);
                // kNotify is not set on erase, so a later notify visit of the relation gets past
                // the notify guard below.
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                return;
            }

            // A hard change already recorded blocks hard-change, notify and support visits.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // A hard change on a relation is passed to the parent plate unchanged.
            if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // The parent is read again in each branch that uses it.
                FoldedPlate foldedPlateParent = obj.FoldedPlateParent;
                // The parent plate is queued with the same hard-change reason.
                AddNewlyChangedItem(foldedPlateParent.GetUniqueId(), RegenInfo.eRegenReason.kHardChange);
                // The hard-change branch sets no notify flag here either.
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kSupport;
                return;
            }

            // A notify already recorded blocks notify and support visits.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kNotify) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // A notify on a relation reaches the parent plate as a notify.
            if ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0)
            {
                // The parent is read once more for the notify branch.
                FoldedPlate foldedPlateParent = obj.FoldedPlateParent;
                // The parent plate is queued as a notify.
                AddNewlyChangedItem(foldedPlateParent.GetUniqueId(), RegenInfo.eRegenReason.kNotify);
                // Support is recorded with the notify, so a later support-only visit of this
                // relation is skipped.
                _regenInfo._reason |= RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                // Return so the notify branch does not also run the support tier.
                return;
            }

            // Only a support-only reason passes this point.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // Support on a relation adds nothing to the parent.
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                // Return after recording support only.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// A bolt pattern has two kinds of dependants: connected objects, which get weak feature
        /// changes, and bolt holes, which follow the pattern's own reason.
        /// </summary>
        public override void visit_ScrewBoltPattern(ScrewBoltPattern obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // ScrewBoltPattern is driving joints.

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // But this one has holes as dependents, ex. PatternLine, PatternCircle, PatternEqualSpace
            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // scope of existing drivers update
                IEnumerable<System.Guid> connectedObjects = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                // Each connected object is queued with kWeakFeatureChanged, even though the
                // pattern itself was erased.
                foreach (System.Guid uid in connectedObjects)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kWeakFeatureChanged);

                // Holes made by an erased pattern are queued as erased in their atomic elements.
                IEnumerable<System.Guid> allHoleDependants = DependenciesUtils.GetBoltHoles(obj, _att);  // erase the holes in atomic elements as well
                // Each hole is queued with the same erase reason as the pattern.
                foreach (System.Guid uid in allHoleDependants)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kErased);

                // notify a driver
                AddDriverJointAsErase(obj);                // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                // Return after the erase branch.
                return;
            }

            // Hard change already recorded: the remaining branches for this type add nothing more.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 2. Hard change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // scope of existing drivers
                IEnumerable<System.Guid> allChangedDriverItems = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                // Each connected object gets kWeakFeatureChanged.
                foreach (System.Guid uid in allChangedDriverItems)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kWeakFeatureChanged);

                // update all its dependants
                IEnumerable<System.Guid> allHoleDependants = DependenciesUtils.GetBoltHoles(obj, _att);  
                // Each hole is queued with kHardChange.
                foreach (System.Guid uid in allHoleDependants)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kHardChange);

                // notify a driver
                AddDriverJointAsNotify(obj);

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kSupport;
                // Return after the hard-change branch.
                return;
            }

            // The notify and feature reasons have no branch for a bolt pattern; they reach the
            // assert below.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // 3. Hard Change - because the surviving object depends on the changed one
            // note: there will never be a hard feature change for a bolt pattern
            // weak feature change is part of the pattern, do not need to set it here

            // 4. Soft Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                // Support adds nothing to the holes or the connected objects.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// A weld pattern has no holes; only connected objects and the driver are involved.
        /// </summary>
        public override void visit_WeldPattern(WeldPattern obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // scope of existing drivers
                IEnumerable<System.Guid> allConnectedItems = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                // Connected objects of an erased weld pattern get only a notify.
                foreach (System.Guid uid in allConnectedItems)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kNotify);

                // notify a driver
                AddDriverJointAsErase(obj);                // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                // Return after kAll so no weaker branch runs for an erased weld pattern.
                return;
            }

            // A hard change already recorded also stops a notify, since both reasons share the
            // next branch.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // 2. Hard change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0 || (RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // notify a driver
                AddDriverJointAsNotify(obj);

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // Connected objects are looked up through the Revit link.
                    IEnumerable<System.Guid> allConnectedObjects = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                    // They are added as support items, not as changes.
                    foreach (System.Guid uid in allConnectedObjects)
                        AddSupportItem(uid);
                }

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                // Return after recording hard change, notify and support.
                return;
            }

            // Only a support-only reason passes this point.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // 3. Hard Change - because the surviving object depends on the changed one
            // note: there will never be a hard feature change for a bolt pattern
            // weak feature change is part of the pattern, do not need to set it here

            // 4. Soft Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                // Return after recording support only.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// Connectors drive welds only. The assert below checks that the driven count matches the
        /// weld list, so a connector that drives bolts would trip it.
        /// </summary>
        public override void visit_Connector(Connector obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // it is important to notify all connectors we drive, as they will do some processing on the driven welds and bolts
            int connectorWelds = obj.NumberOfDrivenConObj;
            // The weld list is built before the erase check and is reused by both the erased and
            // the notify branches.
            IEnumerable<System.Guid> connectorWeldItems = DependenciesUtils.GetDrivenWelds(obj);
            // no connectors create bolts anymore, so we're fine with this
            SCAssert.Assert(connectorWelds == connectorWeldItems.Count(), "Wrong assumption about connector driven");

            // 1. Erased item - because the surviving object depends on the erased one
            if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
            {
                // notify the connectorwelds (this happens later in the regen, according to callbacks in ConnectorObject)
                foreach (System.Guid uid in connectorWeldItems)
                    AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kNotify);

                // notify a driver
                AddDriverJointAsErase(obj);                // erase (in this case) is just a notify state - the driver is specifying that notify is the first step

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                // Return after kAll so no weaker branch runs for an erased connector.
                return;
            }

            // A hard change already recorded also blocks a notify, since both share the next
            // branch.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                return;

            // Connector sets itself as unsolved because of driver changes
            // 2. Hard change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kNotify & _regenReason) != 0 || (RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
            {
                // notify a driver
                AddDriverJointAsNotify(obj);

                // build upstream only if building soft-only objects
                if (ShouldBuildSupport)
                {
                    // Welds are supported, not changed, in this branch.
                    foreach (System.Guid uid in connectorWeldItems)
                        AddSupportItem(uid);
                }

                // set the new regen info - a hard change requires a hard feature change as well
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                // Return after recording hard change, notify and support.
                return;
            }

            // Only a support-only reason passes this point.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // 3. Hard Change - because the surviving object depends on the changed one
            // note: there will never be a hard feature change for a connector
            // weak feature change is part of the pattern, do not need to set it here

            // 4. Soft Change - because the surviving object depends on the changed one
            if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
            {
                // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                // Return after recording support only.
                return;
            }

            // unhandled
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }
        #endregion

        #region Connection Objects
        #region ConnectionHoleFeature
        /// <summary>
        /// With no owner, nothing is queued, no flag is set and the assert is never reached.
        /// </summary>
        public override void visit_ConnectionHoleFeature(ConnectionHoleFeature obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // The owner receives the change as a weak feature change, whichever of erase or hard
            // change caused it.
            FilerObject owner = obj.GetOwner();
            // Every branch below needs the owner's unique id.
            if (null != owner)
            {
                // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                    return;

                // 1. Erased item - because the surviving object depends on the erased one
                if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
                {
                    // weak feature change - update the owner (probably an atomic element) of an erased feature
                    // update important for patterns that exclude means
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kWeakFeatureChanged);

                    // notify a driver
                    AddDriverJointAsErase(obj);

                    // set the new regen info - a hard change requires a hard feature change as well
                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                    // Return after the erase branch.
                    return;
                }

                // A hard change already recorded blocks all remaining branches except erase.
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                    return;

                // 2. Hard change - because the surviving object depends on the changed one
                if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
                {
                    // weak feature change - update the owner (probably an atomic element) of an erased feature
                    // update important for patterns that exclude means
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kWeakFeatureChanged);

                    // notify a driver
                    AddDriverJointAsNotify(obj);

                    // set the new regen info - a hard change requires a hard feature change as well
                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                    // Return after recording hard change, notify and support.
                    return;
                }

                // Notify and feature reasons have no branch of their own here and reach the assert
                // below.
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                    return;

                // 3. Hard Change - because the surviving object depends on the changed one
                // note: there will never be a hard feature change for a HoleFeature
                // weak feature change is part of the pattern, do not need to set it here

                // 4. Soft Change - because the surviving object depends on the changed one
                if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
                {
                    // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                    _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                    // Return after recording support only.
                    return;
                }

                // unhandled
                SCAssert.Assert(false, "Unknown / unhandled regen reason");
            }
        }
        #endregion

        #region FeatureObject
        /// <summary>
        /// Unlike hole features, general features push kHardFeatureChanged to their owner, so the
        /// owner rebuilds its features and the bolts and welds that depend on them. A feature with
        /// no owner is ignored.
        /// </summary>
        public override void visit_FeatureObject(FeatureObject obj)
        {
            // A null object trips the assert and adds nothing to the closure.
            if (null == obj)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // Every branch below needs the owner's unique id.
            FilerObject owner = obj.GetOwner();
            // With no owner, nothing is queued and no flag is set.
            if (null != owner)
            {
                // 1. check if we need to do anything with erased items - nothing else to do if we already established that there are no more erased items
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                    return;

                // 1. Erased item - because the surviving object depends on the erased one
                if ((RegenInfo.eRegenReason.kErased & _regenReason) != 0)
                {
                    // update important for patterns that exclude means
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kHardFeatureChanged);

                    // notify a driver
                    AddDriverJointAsErase(obj);

                    // set the new regen info
                    // explicit notify - make the driver regen itself
                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                    // Return after recording erase, hard change, notify and support.
                    return;
                }

                // A hard change already recorded blocks all remaining branches except erase.
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0) // we don't need to do anything if the reason is set (reason can be set due to another model object regenerting before us) 
                    return;

                // 2. Hard change - because the surviving object depends on the changed one
                if ((RegenInfo.eRegenReason.kHardChange & _regenReason) != 0)
                {
                    // update the hard feature change - a side effect of this is that the bolt geom would get updated through 
                    // AtomicElement regen template (gives MassElement its weldMap / boltMap)
                    // which will then update the weld / bolt geometry
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kHardFeatureChanged);

                    // notify a driver
                    AddDriverJointAsNotify(obj);

                    // set the new regen info - a hard change requires a hard feature change as well
                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                    // Return after recording hard change, notify and support.
                    return;
                }

                // Notify and feature reasons have no branch here and reach the assert below.
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                    return;

                // 3. Hard Feature Change - because the surviving object depends on the changed one
                // not needed for this type
                // 4. Weak (Soft) Feature Change
                // not needed for this type

                // 5. Soft Change - because the surviving object depends on the changed one
                if ((RegenInfo.eRegenReason.kSupport & _regenReason) != 0)
                {
                    // support is all we need, so this is the only thing that we need to set (no changes to dependants)
                    _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                    // Return after recording support only.
                    return;
                }

                // unhandled
                SCAssert.Assert(false, "Unknown / unhandled regen reason");
            }
        }
        #endregion
        #endregion

        #region Helper Methods
        /// <summary>
        /// When the driver is a connection object, the change goes to the connection's first mean
        /// instead of to the driver itself. A null driver queues nothing.
        /// </summary>
        private void AddDriverJointAs(ConstructionElement ce, RegenInfo.eRegenReason rr, bool bSupport)
        {
            // The driving object is read from the construction element.
            PassiveConstructionObject driverObject = ce.DrivingPassiveConstructionObject;
            // Elements without a driver return here with nothing queued.
            if (null == driverObject)
                return; // Note: for some AE's, there won't be a driver - ex. for Bolts

            // especially external elements - we need to take special action 
            // for Connection Elements, the driving object is a mmBolt, so it will be drawn as a driven bolt
            PassiveConstructionObject driverConObj = driverObject as ConnectionConstructionObject;
            // Only connection drivers take the redirect below.
            if (null != driverConObj)     // beam, plate, bolt etc
            {
                // if this is a ConnectionObject, then this Joint is driven by a Bolt - for some reason this one has difficulties in holding FilerObject state
                // it should be okay to just regen the driving bolt and everything that it takes
                Connection conn = ((ConnectionConstructionObject)driverConObj).GetConnection();
                // With no connection there is nothing to redirect to, so nothing is queued.
                if (null != conn)
                {
                    // assert that the connection is not compound (this might need updating in the future)
                    SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");

                    // The first mean is the one the change is redirected to.
                    AtomicElement firstMean = conn.getMeans(0);
                    // A null first mean also ends with nothing queued.
                    if (null != firstMean)
                    {
                        // since here we have a connection, this is a drills joint, and we will add the Bolt (locks and drills the weld - which needs the bolt, thus the jump direct)
                        // Note that we want locks and drills, the drill will handle the holes causing these, and the lock will catch the weld
                        if (bSupport)
                            AddSupportItem(firstMean.GetUniqueId());
                        else
                            AddNewlyChangedItem(firstMean.GetUniqueId(), rr);
                    }
                }
            }
            else
            {
                // change the driver as a whole if this is not connection creator - ex. for Bolts
                if (bSupport)
                    AddSupportItem(driverObject.GetUniqueId());
                else
                    AddNewlyChangedItem(driverObject.GetUniqueId(), rr);
            }
        }

        /// <summary>
        /// Queues the driver with kErased.
        /// </summary>
        private void AddDriverJointAsErase(ConstructionElement ce)
        {
            AddDriverJointAs(ce, RegenInfo.eRegenReason.kErased, false);            // erase (in this case) is just a notify state - the driver is specifying that notify is the first step
        }

        /// <summary>
        /// Queues the driver with kNotify.
        /// </summary>
        private void AddDriverJointAsNotify(ConstructionElement ce)
        {
            AddDriverJointAs(ce, RegenInfo.eRegenReason.kNotify, false);
        }

        /// <summary>
        /// kUnset is passed but never used, because the support path ignores rr.
        /// </summary>
        private void AddDriverJointAsSupport(ConstructionElement ce)
        {
            AddDriverJointAs(ce, RegenInfo.eRegenReason.kUnset, true);
        }

        /// <summary>
        /// Adds a changed item, but with a reason
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="rr"></param>
        private void AddNewlyChangedItem(System.Guid uid, RegenInfo.eRegenReason rr)
        {
            // for the global list, we don't want to remove it if it does exist
            RegenInfo.eRegenReason currReason;
            // TryGetValue leaves currReason as the existing value when the key is found.
            if (_newItems2Process.TryGetValue(uid, out currReason))
                currReason |= rr;
            else
                currReason = rr;

            // The indexer adds or overwrites the entry with the combined reason.
            _newItems2Process[uid] = currReason;
            // The child entry gets only this call's reason, not the accumulated one kept in
            // _newItems2Process.
            _regenInfo.AddChild(uid, rr);
        }

        /// <summary>
        /// Adds an item as support - for where the object should be rebuilt if it doesn't exist, without updating its geometry
        /// </summary>
        /// <param name="uid"></param>
        private void AddSupportItem(System.Guid uid)
        {
            // Support goes through the same path, so a support entry ORs into any stronger reason
            // already stored for that id.
            AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kSupport);
        }
        #endregion
    }
}
