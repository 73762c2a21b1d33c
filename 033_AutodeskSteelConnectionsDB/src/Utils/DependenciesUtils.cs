/*
 * Collects the Guid unique ids of Advance Steel objects related to a given element: its features,
 * its drivers, its driven objects, the bolt or weld patterns of driven connections, driven joints,
 * and the holes driven by a bolt's connection. Methods that start from lists of ObjectId route
 * them through GetUids, which maps each handle to a Guid with the document's RevitLink dictionary.
 * Methods that start from an ActiveConstructionElement instead read GetUniqueId straight off the
 * objects they reach by index. Each method builds its own list and returns it empty when its input
 * is null.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DatabaseServices;
using Autodesk.AdvanceSteel.Modelling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SteelConnectionsDB.Utils
{
    internal static class DependenciesUtils
    {
        /// <summary>
        /// Output keeps the input order but leaves out every handle that has no Guid in the
        /// RevitLink dictionary. For such a handle it also loads the filer object and asserts that
        /// the object carries no Guid of its own. A non-empty Guid there would mean the dictionary
        /// lacks an entry it should hold.
        /// </summary>
        public static IEnumerable<Guid> GetUids(IEnumerable<ObjectId> ids, SteelAttDocument att)
        {
            List<Guid> uids = new List<Guid>();
            foreach (var objId in ids)
            {
                string handle = objId.Handle;
                Guid uid = att.RevitLink.GetExtUniqueId(handle);
                // Guid.Empty is the marker for a handle with no entry in the link dictionary.
                if (Guid.Empty == uid)
                {
                    FilerObject FO = CADObject.GetFilerObjectByHandle(handle);
                    if (null != FO)
                    {
                        Guid uidAgain = FO.GetUniqueId();
                        SCAssert.Assert(Guid.Empty == uidAgain, "Missing association in AS handle-Guid dictionary");
                    }
                }
                else
                    uids.Add(uid);
            }
            return uids;
        }

        /// <summary>
        /// Returns the Guids of the element's features through GetUids, so features without a
        /// dictionary entry are dropped.
        /// </summary>
        public static IEnumerable<Guid> GetFeatures(AtomicElement atomi, SteelAttDocument att)
        {
            List<Guid> uids = new List<Guid>();

            if (null != atomi)
            {
                var ids = atomi.GetFeatures();
                // The Any check only skips the GetUids call; an empty id list would give an empty
                // result anyway.
                if (ids.Any())
                    uids.AddRange(GetUids(ids, att));
            }

            return uids;
        }

        /// <summary>
        /// Walks the driven construction objects by index. For a connection object it reads only
        /// its first means, a bolt or weld pattern, and adds that pattern's own unique id. For an
        /// auto construction object, that is a joint, it adds the object's own id. Any other type
        /// is only asserted on and contributes nothing.
        /// </summary>
        public static IEnumerable<Guid> GetAllDriven(ActiveConstructionElement ace)
        {
            List<Guid> uids = new List<Guid>();

            if (null != ace)
            {
                int numDrivens = ace.NumberOfDrivenConObj;
                for (int i = 0; i < numDrivens; i++)
                {
                    PassiveConstructionObject pco = ace.GetDrivenConObj(i);
                    if (null != pco)
                    {
                        if (pco is ConnectionConstructionObject)
                        {
                            Autodesk.AdvanceSteel.Connection.Connection conn = (pco as ConnectionConstructionObject).GetConnection();
                            if (null != conn)
                            {
                                // Only means 0 is read below, so a connection with more means
                                // would have the rest ignored; the assert records the single-means
                                // expectation.
                                SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                                AtomicElement baby = conn.getMeans(0);
                                if (null != baby)
                                {   // only looking at screw bolt patterns (or any FIXED means) for now
                                    SCAssert.Assert(baby is ScrewBoltPattern || baby is WeldPattern, "Wrong assumption here?");

                                    Guid uid = baby.GetUniqueId();
                                    uids.Add(uid);
                                }
                            }
                        }
                        else if(pco is AutoConstructionObject)
                        {
                            // This branch runs only when the object is not a
                            // ConnectionConstructionObject, because that type test comes first.
                            AutoConstructionObject aco = pco as AutoConstructionObject;

                            Guid uid = aco.GetUniqueId();
                            uids.Add(uid);
                        }
                        else
                            SCAssert.Assert(false, "Wrong assumption here? What type of object is this?");
                    }

                }
            }

            return uids;
        }

        /// <summary>
        /// Maps the passive object's driver handles to Guids through the link dictionary; null
        /// input gives an empty list.
        /// </summary>
        public static IEnumerable<Guid> GetAllDrivers(PassiveConstructionObject pce, SteelAttDocument att)
        {
            List<Guid> uids = new List<Guid>();

            if (null != pce)
            {
                var ids = pce.Drivers;
                if (ids.Any())
                    uids.AddRange(GetUids(ids, att));
            }

            return uids;
        }

        /// <summary>
        /// Handle-based overload for passive objects: its driven handles are mapped through the
        /// link dictionary, unlike the ActiveConstructionElement overload, which reads ids
        /// directly. GetBoltHoles relies on this overload, and a null pce yields an empty list.
        /// </summary>
        public static IEnumerable<Guid> GetAllDriven(PassiveConstructionObject pce, SteelAttDocument att)
        {
            List<Guid> uids = new List<Guid>();

            if (null != pce)
            {
                var ids = pce.Drivens;
                if (ids.Any())
                    uids.AddRange(GetUids(ids, att));
            }

            return uids;
        }

        /// <summary>
        /// Same walk as GetAllDriven for an ActiveConstructionElement, but it keeps only
        /// ScrewBoltPattern means. Driven objects that are not connections are skipped silently
        /// rather than asserted on.
        /// </summary>
        public static IEnumerable<Guid> GetDrivenBolts(ActiveConstructionElement ace)
        {
            List<Guid> uids = new List<Guid>();

            if (null != ace)
            {
                int numDrivens = ace.NumberOfDrivenConObj;
                for (int i = 0; i < numDrivens; i++)
                {
                    PassiveConstructionObject pco = ace.GetDrivenConObj(i);
                    if (null != pco)
                    {
                        if (pco is ConnectionConstructionObject)
                        {
                            Autodesk.AdvanceSteel.Connection.Connection conn = (pco as ConnectionConstructionObject).GetConnection();
                            if (null != conn)
                            {
                                SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                                AtomicElement baby = conn.getMeans(0);
                                if (null != baby)
                                {   // only looking at screw bolt patterns for now
                                    SCAssert.Assert(baby is ScrewBoltPattern || baby is WeldPattern, "Wrong assumption here?");

                                    if (baby is ScrewBoltPattern)
                                    {
                                        Guid uid = baby.GetUniqueId();
                                        uids.Add(uid);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return uids;
        }

        /// <summary>
        /// Mirror of GetDrivenBolts that keeps only WeldPattern means of driven connections.
        /// </summary>
        public static IEnumerable<Guid> GetDrivenWelds(ActiveConstructionElement ace)
        {
            List<Guid> uids = new List<Guid>();

            if (null != ace)
            {
                int numDrivens = ace.NumberOfDrivenConObj;
                for (int i = 0; i < numDrivens; i++)
                {
                    PassiveConstructionObject pco = ace.GetDrivenConObj(i);
                    if (null != pco)
                    {
                        if (pco is ConnectionConstructionObject)
                        {
                            Autodesk.AdvanceSteel.Connection.Connection conn = (pco as ConnectionConstructionObject).GetConnection();
                            if (null != conn)
                            {
                                SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                                AtomicElement baby = conn.getMeans(0);
                                if (null != baby)
                                {   // only looking at weldPatterns for now
                                    SCAssert.Assert(baby is ScrewBoltPattern || baby is WeldPattern, "Wrong assumption here?");

                                    if (baby is WeldPattern)
                                    {
                                        Guid uid = baby.GetUniqueId();
                                        uids.Add(uid);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return uids;
        }

        /// <summary>
        /// Keeps only driven auto construction objects. With the flag set, an object that is not a
        /// UserAutoConstructionObject casts to null and is skipped. For example, a plain
        /// AutoConstructionObject is left out, and a user one is kept only when
        /// UpdateWhenDriverFeatChanged is true.
        /// </summary>
        public static IEnumerable<Guid> GetDrivenJoints(ActiveConstructionElement ace, bool bOnlyThoseThatCareAboutFeatures)
        {
            List<Guid> uids = new List<Guid>();

            if (null != ace)
            {
                int numDrivens = ace.NumberOfDrivenConObj;
                for (int i = 0; i < numDrivens; i++)
                {
                    PassiveConstructionObject pco = ace.GetDrivenConObj(i);
                    if (null != pco)
                    {
                        if (pco is AutoConstructionObject)
                        {
                            if (bOnlyThoseThatCareAboutFeatures)
                            {
                                UserAutoConstructionObject uaco = pco as UserAutoConstructionObject; // only user auto construction objects can have UpdateWhenDriverFeatChanged
                                if (null != uaco && uaco.UpdateWhenDriverFeatChanged)
                                {
                                    Guid uid = pco.GetUniqueId();
                                    uids.Add(uid);
                                }
                            }
                            else
                            {
                                Guid uid = pco.GetUniqueId();
                                uids.Add(uid);
                            }
                        }
                    }
                }
            }

            return uids;
        }

        /// <summary>
        /// Starts from the bolt's connection and merges the handle-mapped driven ids of each object
        /// the connection drives. Each GetAllDriven list is built inside the loop, while Union
        /// defers its work until the result is enumerated. Duplicates across the lists are removed
        /// then, so a hole driven by two of these objects appears once.
        /// </summary>
        public static IEnumerable<Guid> GetBoltHoles(ScrewBoltPattern bolt, SteelAttDocument att)
        {
            IEnumerable<Guid> holeUids =  new List<Guid>();

            if (null != bolt)
            {
                Autodesk.AdvanceSteel.Connection.Connection conn = bolt.GetConnection();
                if (null != conn)
                {
                    int numDrivens = conn.NumberOfDrivenConObj;
                    for (int i = 0; i < numDrivens; i++)
                    {
                        PassiveConstructionObject pco = conn.GetDrivenConObj(i);
                        // A null pco is harmless here because GetAllDriven returns an empty list
                        // for it.
                        holeUids = holeUids.Union<Guid>(GetAllDriven(pco, att));
                    }
                }
            }

            return holeUids;
        }
    }
}
