/*
 * Finalises one built object: it sets the role on an atomic element, joins a weld to the parts it
 * is given in shop, writes the object to the database, then records it in the caller's list under
 * a role-numbered transfer id and advances the caller's counter.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;

namespace ZalviRo
{
    /// <summary>
    /// The rest of FinaliseObjects: beams, plates, special parts and welds (a weld joins the parts
    /// it is given before it is written).
    /// </summary>
    public static partial class FinaliseObjects
    {
        public static bool FinalizeObjectAsCreatedObjectInformaiton<T>(ref T FinalObject,
            ref List<CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex, FilerObject[] ConnectedObjects = null) where T : FilerObject
        {
            // A null object leaves the list and counter untouched.
            if (FinalObject == null)
            {
                return false;
            }
            if (FinalObject is AtomicElement element)
            {
                element.Role = Role;
            }
            // The weld is connected before WriteToDb, so it is written with its connections.
            if (ConnectedObjects != null && FinalObject is WeldPattern weld)
            {
                weld.Connect(ConnectedObjects, AtomicElement.eAssemblyLocation.kInShop);
            }
            FinalObject.WriteToDb();
            // With Role "Plate" and RoleIndex 2, the id is "Plate#2" and the counter becomes 3.
            arrCOI.Add(new CreatedObjectInformation
            {
                CreatedObject = FinalObject,
                JointTransferId = Role + "#" + RoleIndex.ToString(),
                Attributes = new[] { (eObjectsAttribute)1 },
            });
            // At int.MaxValue this throws OverflowException after the object is already written
            // and listed.
            RoleIndex = checked(RoleIndex + 1);
            return true;
        }

        public static bool FinalizeObjectAsCreatedObjectInformation<T>(ref T FinalObject,
            ref List<CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex) where T : FilerObject
        {
            // No connected objects are passed, so a weld finalised here stays unconnected.
            return FinalizeObjectAsCreatedObjectInformaiton(ref FinalObject, ref arrCOI, Role, ref RoleIndex);
        }
    }
}
