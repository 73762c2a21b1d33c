#pragma warning disable 105
using System;
using System.Collections.Generic;
using Array = System.Array;
using Type = System.Type;
using IO = System.IO;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DatabaseServices;
using ASTYPES = Autodesk.AdvanceSteel.ConstructionTypes;
using ASMESG = Autodesk.AdvanceSteel.DotNetRoots.Messaging;
using ASKEY = Autodesk.AdvanceSteel.CADAccess.ADSK;
using ASPROP = Autodesk.AdvanceSteel.CADAccess.ADSKPROP;

#pragma warning restore 105
namespace ZalviRo
{
    /// <summary>
    /// Each overload sets the role, saves the object, then adds it to the joint output list with a
    /// transfer id of the form Role#RoleIndex. For example, Role "Plate" with RoleIndex 3 gives
    /// "Plate#3". The overloads differ only in object type and attribute flags.
    /// </summary>
    public static partial class FinaliseObjects
    {
        /// <summary>
        /// Integrates the object into the arrCOI variable as a CreatedObjectInformation (the list is used to create the macro)
        /// </summary>
        /// <param name="FinalObject">The final object.</param>
        /// <param name="arrCOI">The array of created object information.</param>
        /// <param name="Role">The role as a string.</param>
        /// <param name="RoleIndex">Index of the role.</param>
        /// <returns>Returns a bool that indicates if the operation was successful or not</returns>
        public static bool FinalizeObjectAsCreatedObjectInformaiton(ref ConnectionHolePlate FinalObject,
            ref List<ASTYPES.CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex)
        {
            // Stays false unless the object was written and added to the output list.
            var finalizeObjectAsCreatedObjectInformaiton = false;

            // A null object is skipped without touching arrCOI or RoleIndex and the method returns
            // false, so callers can pass an optional part and check the result.
            if ((FinalObject != null))
            {
                // assign role
                FinalObject.Role = Role;
                // Role must be set before WriteToDb so the saved object carries it. The write
                // happens before the entry is added, so an exception here leaves arrCOI and
                // RoleIndex unchanged.
                FinalObject.WriteToDb();

                // fill struct
                ASTYPES.CreatedObjectInformation struCOI = new ASTYPES.CreatedObjectInformation
                {
                    CreatedObject = FinalObject,
                    JointTransferId = Role + "#" + RoleIndex.ToString(),
                    Attributes = new[] {(eObjectsAttribute)1},
                };

                // integrate to collection		
                arrCOI.Add(struCOI);
                // checked makes an index at int.MaxValue throw OverflowException instead of
                // wrapping to a negative value, which would give a transfer id already used or a
                // negative one. The entry has already been added by then, so the list grows even
                // when this throws.
                RoleIndex = checked(RoleIndex + 1);

                finalizeObjectAsCreatedObjectInformaiton = true;
            }

            return finalizeObjectAsCreatedObjectInformaiton;
        }

        /// <summary>
        /// Integrates the object into the arrCOI variable as a CreatedObjectInformation (the list is used to create the macro)
        /// </summary>
        /// <param name="FinalObject">The final object.</param>
        /// <param name="arrCOI">The array of created object information.</param>
        /// <param name="Role">The role as a string.</param>
        /// <param name="RoleIndex">Index of the role.</param>
        /// <returns>Returns a bool that indicates if the operation was successful or not</returns>
        public static bool FinalizeObjectAsCreatedObjectInformaiton(ref BeamShortening FinalObject,
            ref List<ASTYPES.CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex)
        {
            var finalizeObjectAsCreatedObjectInformaiton = false;
           

            if ((FinalObject != null))
            {
                // assign role
                FinalObject.Role = Role;
                // The shortening is written before it is referenced by the output entry, so the
                // list never holds an unsaved object.
                FinalObject.WriteToDb();

                // fill struct
                ASTYPES.CreatedObjectInformation struCOI = new ASTYPES.CreatedObjectInformation
                {
                    CreatedObject = FinalObject,
                    JointTransferId = Role + "#" + RoleIndex.ToString(),
                   
                   Attributes = new[]
                    {
                        (eObjectsAttribute)63,
                    },
                };

                // integrate to collection		
                arrCOI.Add(struCOI);
                // Advancing the shared counter only after a successful add keeps ids consecutive.
                // For example, two calls starting at 0 yield "Role#0" and "Role#1".
                RoleIndex = checked(RoleIndex + 1);

                finalizeObjectAsCreatedObjectInformaiton = true;
            }

            return finalizeObjectAsCreatedObjectInformaiton;
        }

        /// <summary> 
        /// Integrates the object into the arrCOI variable as a CreatedObjectInformation (the list is used to create the macro)
        /// </summary>
        /// <param name="FinalObject">The final object.</param>
        /// <param name="arrCOI">The array of created object information.</param>
        /// <param name="Role">The role as a string.</param>
        /// <param name="RoleIndex">Index of the role.</param>
        /// <returns>Returns a bool that indicates if the operation was successful or not</returns>
        public static bool FinalizeObjectAsCreatedObjectInformaiton(ref AnchorPattern FinalObject,
            ref List<ASTYPES.CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex)
        {
            bool finalizeObjectAsCreatedObjectInformaiton = false;

            if ((FinalObject != null))
            {
                // assign role
                FinalObject.Role = Role;
                // The anchor pattern is saved with its role before it is listed, in the same order
                // as the other overloads.
                FinalObject.WriteToDb();

            //fill struct
                ASTYPES.CreatedObjectInformation struCOI = new ASTYPES.CreatedObjectInformation
                {
                    CreatedObject = FinalObject,
                    JointTransferId = Role + "#" + RoleIndex.ToString(),

                    Attributes = new[]
                    {
                        (eObjectsAttribute)851
                    },
                };

                // integrate to collection
                arrCOI.Add(struCOI);
                // The counter is passed by ref, so the caller's next call with any role continues
                // from the new value.
                RoleIndex = checked(RoleIndex + 1);

                finalizeObjectAsCreatedObjectInformaiton = true;
            }

            return finalizeObjectAsCreatedObjectInformaiton;
        }

        /// <summary>
        /// Same steps as the other overloads for a vertex fillet feature, tagged with two attribute
        /// flags. The transfer id uses RoleIndex as passed in.
        /// </summary>
        public static bool FinalizeObjectAsCreatedObjectInformaiton(ref PlateFeatVertFillet FinalObject,
            ref List<ASTYPES.CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex)
        {
            var boolResult = false;

            if ((FinalObject != null))
            {

                // Assign Role and write to the db
                FinalObject.Role = Role;
                FinalObject.WriteToDb();

                // Add to Output Collection
                ASTYPES.CreatedObjectInformation struCOI = new ASTYPES.CreatedObjectInformation
                {
                    CreatedObject = FinalObject,
                    JointTransferId = Role + "#" + RoleIndex.ToString()/*Assign a unique Id*/,

                    Attributes = new[]
                    {
                        (eObjectsAttribute)1,
                        (eObjectsAttribute)2
                    },
                };

                // Integrate to Output Collection        
                arrCOI.Add(struCOI);

                // Reached only after the feature has been saved and listed.
                boolResult = true;
            }

            return boolResult;
        }

        /// <summary>
        /// Same steps for a contour feature, with the same two attribute flags as the fillet
        /// overload. The transfer id is built from RoleIndex as passed in.
        /// </summary>
        public static bool FinalizeObjectAsCreatedObjectInformaiton(ref PlateFeatContour FinalObject,
            ref List<ASTYPES.CreatedObjectInformation> arrCOI, string Role, ref int RoleIndex)
        {
            var boolResult = false;

            if ((FinalObject != null))
            {

                // Assign Role and write to the db
                FinalObject.Role = Role;
                FinalObject.WriteToDb();

                // Add to Output Collection
                ASTYPES.CreatedObjectInformation struCOI = new ASTYPES.CreatedObjectInformation
                {
                    CreatedObject = FinalObject,
                    JointTransferId = Role + "#" + RoleIndex.ToString()/*Assign a unique Id*/,

                    Attributes = new[]
                    {
                        (eObjectsAttribute)1,
                        (eObjectsAttribute)2
                    }
                };

                // Integrate to Output Collection        
                arrCOI.Add(struCOI);
                RoleIndex = checked(RoleIndex + 1);
                boolResult = true;
            }
            // False means the object was null and nothing was written or added.
            return boolResult;
        }
    }
}
