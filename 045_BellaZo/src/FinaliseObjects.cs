using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;

namespace BellaZo
{
    /// <summary>
    /// Hands a created object to the joint: gives it its role, writes it to the model and adds it
    /// to the joint's created objects under the transfer id "Role#Index"; the index then moves on.
    /// Both spellings of the name are called by the rules.
    /// </summary>
    public static class FinaliseObjects
    {
        public static bool FinalizeObjectAsCreatedObjectInformation<T>(ref T FinalObject, ref List<CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex, FilerObject[] Parents = null) where T : FilerObject
        {
            if (FinalObject == null)
            {
                return false;
            }
            AtomicElement element = FinalObject as AtomicElement;
            if (element != null)
            {
                element.Role = Role;
            }
            if (Parents != null && FinalObject is WeldPattern)
            {
                ((WeldPattern)(object)FinalObject).Connect(Parents, AtomicElement.eAssemblyLocation.kInShop);
            }
            FinalObject.WriteToDb();
            arrCOI.Add(new CreatedObjectInformation
            {
                CreatedObject = FinalObject,
                JointTransferId = Role + "#" + RoleIndex.ToString(),
                Attributes = new eObjectsAttribute[0]
            });
            RoleIndex = checked(RoleIndex + 1);
            return true;
        }

        public static bool FinalizeObjectAsCreatedObjectInformaiton<T>(ref T FinalObject, ref List<CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex) where T : FilerObject
        {
            return FinalizeObjectAsCreatedObjectInformation(ref FinalObject, ref arrCOI, Role, ref RoleIndex);
        }
    }
}
