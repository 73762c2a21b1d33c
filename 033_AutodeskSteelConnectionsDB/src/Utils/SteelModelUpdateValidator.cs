/*
 * Decides whether a steel construction update may proceed in a workshared Revit document, by
 * requiring that the Revit elements involved be checked out by the current user. The public
 * interface method returns true without any check. The private overloads recurse from a passive
 * object to its drivers, and from a connection to its means and the objects it drives. A set of
 * visited handles stops repeat visits, and each reached filer object is checked for ownership of
 * its Revit element or its parent element.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.DatabaseServices;
using Autodesk.AdvanceSteel.DocumentManagement;
using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Utils
{
    class SteelModelUpdateValidator : ActiveConstructionElement.IConstructionUpdateValidator
    {
        public bool isConstructionUpdateAllowed(OpenDatabase asdb, PassiveConstructionObject passConObj)
        {
            return true;
        }

        /// <summary>
        /// A handle already in checkedPassConn returns true at once, so shared or cyclic driver
        /// graphs are walked only once. The loop stops at the first driver that fails.
        /// </summary>
        private bool isUpdateAllowed(SteelAttDocument eat, PassiveConstructionObject passConObj, HashSet<string> checkedPassConn)
        {
            var result = true;
            if(!checkedPassConn.Contains(passConObj.Handle))
            {
                checkedPassConn.Add(passConObj.Handle);
                var drivers = passConObj.Drivers;
                foreach (var driver in drivers)
                {
                    var fo = CADObject.GetFilerObject(driver);
                    var connection = fo as Connection;
                    // A driver that is a connection is not checked for ownership itself; only its
                    // means and the objects it drives are.
                    if (connection != null)
                        result &= isUpdateAllowed(eat, connection, checkedPassConn);
                    else
                        result &= isUpdateAllowed(eat, fo);
                    if (!result)
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Means are checked first, and the driven objects are visited only when every means
        /// passes. Driven handles already visited are skipped here, before recursing.
        /// </summary>
        private bool isUpdateAllowed(SteelAttDocument eat, Connection conn, HashSet<string> checkedPassConn)
        {
            var result = true;
            var nConTypes = conn.getNumberOfMeans();
            for (var i = 0; i < nConTypes; i++)
            {
                result &= isUpdateAllowed(eat, conn.getMeans(i));
                if (!result) break;
            }
            if(result)
            {
                var nDrivens = conn.NumberOfDrivenConObj;                
                for (var i = 0; i < nDrivens; i++)
                {
                    var driven = conn.GetDrivenConObj(i);
                    if (!checkedPassConn.Contains(driven.Handle))
                    {
                        result &= isUpdateAllowed(eat, driven, checkedPassConn);
                        if (!result) break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A null object counts as allowed. A handle with its own Revit element must be owned by
        /// the current user. Otherwise the handle's Guid is treated as a subelement, and its parent
        /// element is checked the same way. When no parent is found, the update is allowed.
        /// </summary>
        private bool isUpdateAllowed(SteelAttDocument eat, FilerObject fo)
        {
            var result = true;
            if (null != fo)
            {
                var doc = eat.RvtDoc;  // the document where the steel element lives
                var handle = fo.Handle; 
                var elemId = eat.RevitLink.GetRevitId(handle);
                if(elemId != Autodesk.Revit.DB.ElementId.InvalidElementId)
                {
                    var csStatus = Autodesk.Revit.DB.WorksharingUtils.GetCheckoutStatus(doc, elemId);
                    if (csStatus != Autodesk.Revit.DB.CheckoutStatus.OwnedByCurrentUser)
                        result = false;
                }
                else
                {
                    var childUid = eat.RevitLink.GetExtUniqueId(handle);
                    elemId = SteelModelUtilities.GetParentForSubelement(doc, childUid);
                    if (elemId != Autodesk.Revit.DB.ElementId.InvalidElementId)
                    {
                        var csStatus = Autodesk.Revit.DB.WorksharingUtils.GetCheckoutStatus(doc, elemId);
                        if (csStatus != Autodesk.Revit.DB.CheckoutStatus.OwnedByCurrentUser)
                            result = false;
                    }
                }
            }
            return result;
        }
    }
}
