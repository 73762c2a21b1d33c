/*
 * Makes a FamilyParameter through the FamilyManager from a host Parameter.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    internal interface IFamilyParameterCreator
    {
        Autodesk.Revit.DB.FamilyParameter Create(Parameter param, FamilyManager familyMgr);
    }
}
