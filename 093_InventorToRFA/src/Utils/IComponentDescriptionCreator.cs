/*
 * Writes a BIMComponentDescription into the family behind the given FamilyManager.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    internal interface IComponentDescriptionCreator
    {
        void Create(BIMComponentDescription bimComponentDescription, FamilyManager familyMgr);
    }
}
