using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;

using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.StructuralAnalysis;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;

using Autodesk.SteelConnections.ASRvtGeomConversions;

using Transform = Autodesk.Revit.DB.Transform;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB.Utils
{
   // The subelement lookups of SteelModelUtilities, which the IFC export (parts 115/174) calls; the rest of the
   // class, in SteelModelUtilities.cs, is not built yet.
   static partial class SteelModelUtilities
   {
      /// <summary>
      /// Searches passive driver for input file object
      /// </summary>
      /// <param name="fo">Input filer object - has to be an construction element</param>
      /// <returns>Found passive driver</returns>
      internal static FilerObject GetIndependentDriver(FilerObject fo)
      {
         FilerObject passiveDriver = null;
         if (null != fo)
         {
            var asFeatureObject = fo as FeatureObject;
            if (null != asFeatureObject)
            {
               PassiveConstructionObject drivingObj = asFeatureObject.DrivingPassiveConstructionObject;
               var autoConnDriver = drivingObj as ConnectionConstructionObject;
               if (null != autoConnDriver)
               {
                  var connection = autoConnDriver.GetConnection();
                  if (null != connection)
                  {
                     //data like this means: 1 column part level 0, 2 column part, level 0, weld
                     //we take the first column part - if this one is independent - this is a connection
                     Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement drvMainPart = connection.getMeans(0);
                     if (null != drvMainPart)
                     {
                        // When the main part has no further driver, that part itself is the
                        // independent driver.
                        passiveDriver = GetIndependentDriver(drvMainPart);
                        if (null == passiveDriver)
                        {
                           passiveDriver = drvMainPart;
                        }
                     }
                  }
               }
               else if (drivingObj is AutoConstructionObject)
               {
                  passiveDriver = GetIndependentDriver(drivingObj);

                  if (null == passiveDriver)
                  {
                     passiveDriver = drivingObj;
                  }
               }
            }
            else
            {
               var element = fo as Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement;
               if (element != null && element.HasDrivingPassiveConstructionObject)
               {
                  var drivingObj = element.DrivingPassiveConstructionObject;
                  if (null != drivingObj)
                  {
                     passiveDriver = GetIndependentDriver(drivingObj);
                     if (null == passiveDriver)
                     {
                        passiveDriver = drivingObj;
                     }                    
                  }
               }
            }
         }
         return passiveDriver;
      }

      /// <summary>
      /// Check if input object is a subelement. If this is the case return the top super owner (that has no driver)
      /// </summary>
      /// <param name="fo">Input filer object</param>
      /// <param name="foOwner">The top owner of the input filer object - returned as output parameter</param>
      internal static void GetSubelementOwner(FilerObject fo, ref FilerObject foOwner)
      {
         FilerObject owningRule = null;

         if (null != fo)
         {
            //check registration information
            var autoObj = fo as UserAutoConstructionObject;
            // autoObj is already the result of an "as" cast, so this test is simply a null check.
            if (autoObj is UserAutoConstructionObject)
            {
               var driverObj = autoObj as UserAutoConstructionObject;
               if (driverObj.HasDrivingPassiveConstructionObject)
               {
                  owningRule = driverObj.DrivingPassiveConstructionObject;
               }
            }
            else if (fo is ConstructionElement)
            {
               var element = fo as ConstructionElement;
               if (element.HasDrivingPassiveConstructionObject)
               {
                  var drivingObj = element.DrivingPassiveConstructionObject;
                  if (null != drivingObj)
                  {
                     owningRule = GetIndependentDriver(drivingObj);

                     if (null == owningRule)
                     {
                        owningRule = drivingObj;
                     }
                  }
               }
            }
         }

         if (owningRule != null)
         {
            foOwner = owningRule;
            GetSubelementOwner(owningRule, ref foOwner);
         }
      }


      // for a givne subelement from an AS document returns the parent from the Revit document
      internal static ElementId GetParentForSubelement(Document doc, Guid subelementUid)
      {
         FilerObject fo = SteelModelManager.Instance.GetASObject(doc, subelementUid);
         if (fo == null)
         {
            SCAssert.Assert(false, "Can't open AS object");
            return ElementId.InvalidElementId;
         }

         Guid parentUid;
         if (!IsSubelement(fo, out parentUid))
         {
            return ElementId.InvalidElementId;
         }

         var attDoc = SteelModelManager.Instance.GetAttachments(doc);
         if (attDoc != null)
         {
            return attDoc.RevitLink.GetRevitId(parentUid);
         }

         return null;
      }

      /// <summary>
      /// Checks if an AS element is a child of any element
      /// </summary>
      /// <param name="fo"></param>
      /// <returns></returns>
      internal static bool IsSubelement(FilerObject fo, out Guid parentUid)
      {
         var bRes = false;
         parentUid = Guid.Empty;

         if (null != fo)
         {
            //determine if element is a subelement

            //Subelements: 
            // - registered (userAuto)
            // - With a driving passive object with no driver of its own (Feature Object) 

            AutoConstructionObject featObjDriver = null;

            // check if this is a subelement
            var feature = fo as FeatureObject;
            if (feature != null)
            {
               featObjDriver = feature.DrivingPassiveConstructionObject as AutoConstructionObject;
            }

            if (null != feature && null == featObjDriver)
            {
               var owner = feature.GetOwner();//drivign passive
               FilerObject foTopSuperOwner = null;
               GetSubelementOwner(owner, ref foTopSuperOwner);
               if (null != foTopSuperOwner)
               {
                  parentUid = foTopSuperOwner.GetUniqueId();
               }
               else
               {
                  // A feature with no resolvable super owner takes its direct owner as the parent.
                  parentUid = owner.GetUniqueId();
               }

               bRes = true;
            }
            else
            {
               //verify if the object has an owner
               FilerObject foTopSuperOwner = null;
               GetSubelementOwner(fo, ref foTopSuperOwner);

               if (null != foTopSuperOwner)
               {
                  //if yes - get owner uid
                  parentUid = foTopSuperOwner.GetUniqueId();
                  bRes = true;
               }
            }
         }

         return bRes;
      }


      /// <summary>
      /// Retrieves the revit sub element for the given steel object
      /// </summary>
      /// <param name="doc">The document containing the element</param>
      /// <param name="strHandle">The Steel element handle</param>
      /// <returns>The sub element</returns>
      internal static Subelement GetRvtSubelementFromASObjHandle(Document doc, String strHandle)
      {
         Subelement rvtSubelem = null;
         var att = SteelModelManager.Instance.GetAttachments(doc);
         if (att != null)
         {
            var rel = att.RevitLink;
            if (rel != null)
            {
               Guid guid = rel.GetExtUniqueId(strHandle);
               rvtSubelem = GetRvtSubelementFromASGuid(doc, guid);
            }
         }
         return rvtSubelem;
      }



      /// <summary>
      /// Retrieves the revit sub element for the given guid
      /// </summary>
      /// <param name="doc">The document containing the element</param>
      /// <param name="elemUid">Unique Identifier</param>
      /// <returns>The sub element</returns>
      internal static Subelement GetRvtSubelementFromASGuid(Document doc, Guid elemUid)
      {
         Subelement rvtSubelem = null;
         var att = SteelModelManager.Instance.GetAttachments(doc);
         if (att != null)
         {
            var rel = att.RevitLink;
            if (rel != null)
            {
               try
               {
                  Guid parentGuid = att.SubelementsInfo.GetMainElement(elemUid);//from db
                  {
                     // A main element maps to itself. Only true subelements resolve to a Revit
                     // Subelement, so main elements return null.
                     if (parentGuid != elemUid)
                     {

                        //we areNOT looking for a main element
                        var parentRvtId = rel.GetRevitId(parentGuid);
                        if (parentRvtId != ElementId.InvalidElementId)
                        {
                           int nSubElemRvtId = att.SubelementsInfo.GetRvtSubelementId(elemUid);
                           // -1 marks a subelement with no Revit subelement id.
                           if (nSubElemRvtId != -1)
                           {
                              rvtSubelem = doc.GetSubelement(parentRvtId, nSubElemRvtId);
                           }
                        }
                     }
                  }
               }
               catch (Exception ex)
               {
                  SCAssert.Assert(false, "Failed to get subelement: ", ex);
               }
            }
         }
         return rvtSubelem;
      }
   }
}
