using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace ASBaseLibrary
{
    public sealed class CreateASObjects
    {
        /// <summary>
        /// Used by CreateRectangularPlate and CreateRectangularHoles. It stays null until
        /// Initialise runs, so those calls fail before then. ChangeBoltHolesToCSK takes its joint
        /// as a parameter instead.
        /// </summary>
        private static Joint m_Joint;
        

        internal static void Initialise(Joint CurrentJoint)
        {
            //private method of a USER level assembly.
            //Only called inside the UPG (internally) when the UPF control is loaded.
            //The second instance of this assembly in the 'main thread' does not have
            //this method available (it is not compiled).  The object therefore remains
            //'nothing' and will never be initialised.
            m_Joint = CurrentJoint;
        }

        public static plate CreateRectangularPlate(Role PlateRole, double Width, double Length, double Thickness, CS3d TransformToCS)
        {
            /* Create a plate with Length in the X axis and Width in the Y axis
                * Rotate Plate so that is points in the -Y axis
                * Translate of half length and half width
                * Transform to requested CS                
                */           
            try
            {
                //Create the plate in the global CS
                AugPolygon3d PolyAugTemp = new AugPolygon3d();
                // Corners are centred on the origin, with Length along X and Width along Y. For
                // example, Length 200 and Width 100 gives (±100, ±50) before the transform.
                PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(Length / 2, Width / 2, 0));
                PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(Length / -2, Width / 2, 0));
                PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(Length / -2, Width / -2, 0));
                PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(Length / 2, Width / -2, 0));

                //Transform to requested CS
                PolyAugTemp.TransformBy(TransformToCS.Matrix3d);

                return m_Joint.CreatePlatePoly(PlateRole, (AstSTEELAUTOMATIONLib.IAugPolygon3d)PolyAugTemp, Thickness);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static plate CreateCircularPlate(Role PlateRole, double Radius, double Thickness, CS3d TransformToCS, ref AstObjectsArr ResultObjects, double InnerRadius = 0)
        {
            try
            {
                /* Create a rectangular plate initially (centre in middle)
                 * Create circular contour notch
                 * Create circular fillet on 4 corners of plate
                 */
                if (Radius <= 0)
                {
                    throw new System.Exception("The radius must be > 0");
                }

                //Create plate                    
                plate ThisPlate = CreateRectangularPlate(PlateRole, Radius * 2, Radius * 2, Thickness, TransformToCS);

                //If inner radius provided
                if (InnerRadius > 0)
                {
                    // InnerRadius of zero or less means no hole; otherwise it must be below
                    // Radius.
                    if (InnerRadius >= Radius)
                    {
                        throw new System.Exception("The inner radius must be greater than the outer radius");
                    }

                    //Create contour notch
                    Role NotchRole = ConstructionHelpers.ConstructRole("Not_Visible", eClassType.kPlateContourNotch, true);
                    // The notch is centred on the CS origin with its axis along Z, which is the
                    // plate centre.
                    PlateContourNotch Notch = ThisPlate.addPlateCircularContourNotch(NotchRole, 0, (AstSTEELAUTOMATIONLib.IVector3d)TransformToCS.ZAxis, (AstSTEELAUTOMATIONLib.IPoint3d)TransformToCS.Origin, InnerRadius);
                    ResultObjects.Add(Notch);
                }

                //Create fillets on corners
                ResultObjects.Add(ThisPlate.addFillet(Radius, eFilletTypes.kFillet_Convex, 0));
                ResultObjects.Add(ThisPlate.addFillet(Radius, eFilletTypes.kFillet_Convex, 1));
                ResultObjects.Add(ThisPlate.addFillet(Radius, eFilletTypes.kFillet_Convex, 2));
                ResultObjects.Add(ThisPlate.addFillet(Radius, eFilletTypes.kFillet_Convex, 3));

                
                return ThisPlate;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds a NumberOfHolesInX by NumberOfHolesInY grid of HoleLength x HoleWidth notches
        /// centred on the CurrentCS origin, and returns the created notches.
        /// </summary>
        public static AstObjectsArr CreateRectangularHoles(ref IAstObject Member,
            CS3d CurrentCS, double HoleLength, double HoleWidth, int NumberOfHolesInX, int NumberOfHolesInY,
            double PitchInX, double PitchInY)
        {
            /*
             * Method to add a series of rectangular holes (or bolt wells) to a plate or beam
             * This method allows the creation of hole(s) in this native format,
             * on both plate and beam types.  This is more flexible than changing them
             * to BOLT type holes which is limited in feature creation
             * 
             */

            if (NumberOfHolesInX < 1 | NumberOfHolesInY < 1)
            {
                throw new System.Exception("Invalid hole quantities passed to CreateRectangularHoles()");
            }
            if (HoleLength < 1 | HoleWidth < 1)
            {
                throw new System.Exception("Invalid hole sizes passed to CreateRectangularHoles()");
            }
            // Adjacent holes must not overlap, so |pitch| must be at least the hole size along
            // that axis. With one hole the product is zero and any pitch passes. For example, 3
            // holes 20 long at pitch 15 gives 30 < 40 and throws.
            if (Math.Abs(PitchInX) * (NumberOfHolesInX - 1) < (HoleLength * (NumberOfHolesInX - 1)) |
                Math.Abs(PitchInY) * (NumberOfHolesInY - 1) < (HoleWidth * (NumberOfHolesInY - 1)))
            {
                throw new System.Exception("Invalid pitches passed to CreateRectangularHoles()");
            }
            if (!(Member.Type == eClassType.kPlateClass | Member.Type == eClassType.kBeamClass |
                Member.Type == eClassType.kBeamStraightClass | Member.Type == eClassType.kBeamBentClass |
                Member.Type == eClassType.kBeamUnfoldedClass))
            {
                throw new System.Exception("Invalid Member type passed to CreateRectangularHoles()");
            }

            //Create the lateral roles and initialise hole array
            Role LateralRole;
            // The role class must match the notch call in the loop: plate contour notches for
            // plates, beam multi-contour notches for every beam class.
            if (Member.Type == eClassType.kPlateClass)
            {
                LateralRole = ConstructionHelpers.ConstructRole("Not_Visible", eClassType.kPlateContourNotch, false);
            }
            else
            {
                LateralRole = ConstructionHelpers.ConstructRole("Not_Visible",eClassType.kBeamMultiContourNotch, false);
            }

            //Create the first hole
            AugPolygon3d PolyAugTemp = new AugPolygon3d();
            PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(HoleLength / 2, HoleWidth / 2, 0));
            PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(HoleLength / -2, HoleWidth / 2, 0));
            PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(HoleLength / -2, HoleWidth / -2, 0));
            PolyAugTemp.AppendVertex(ConstructionHelpers.ConstructPoint3d(HoleLength / 2, HoleWidth / -2, 0));

            //Prepare the CS - move to the centre of the CC (relative to CurrentCS) to create the pattern            
            CS3d tempCS = new CS3d();
            // Copies matrix and origin into a new CS so the translations below do not move
            // CurrentCS.
            tempCS.Matrix3d = CurrentCS.Matrix3d;
            tempCS.Origin = CurrentCS.Origin;
            // Shifts back by half the pattern span so the grid is centred. For example, 3 holes at
            // pitch 50 land at -50, 0 and 50.
            tempCS.TranslateCS(ConstructionHelpers.ConstructVector3d((NumberOfHolesInX - 1) * PitchInX / -2,
                (NumberOfHolesInY - 1) * PitchInY / -2, 0));

            //Make the holes
            AstObjectsArr HoleArray = m_Joint.CreateObjectsArray();

            // Declared outside the loops because its final value is used after the inner loop
            // ends.
            int j;
            for (int i = 1; i <= NumberOfHolesInX; i++)
            {
                for (j = 1; j <= NumberOfHolesInY; j++)
                {                    
                    // The same polygon is moved into place, notched, then moved back by the
                    // inverse. Without the inverse, each later transform would compound onto the
                    // previous one.
                    PolyAugTemp.TransformBy(tempCS.Matrix3d);

                    if (Member.Type == eClassType.kPlateClass)
                    {
                        // Member is only typed as IAstObject, so the plate or beam method is
                        // called by name at run time.
                        HoleArray.Add((IAstObject)Member.GetType().InvokeMember("addPlateContourNotch", System.Reflection.BindingFlags.InvokeMethod, null, Member, new object[] { LateralRole, 0, PolyAugTemp }));
                    }
                    else
                    {
                        // Beam notches are attached at the beam start.
                        HoleArray.Add((IAstObject)Member.GetType().InvokeMember("addBeamMultiContourNotch", System.Reflection.BindingFlags.InvokeMethod, null, Member, new object[] { LateralRole, eBeamEnd.kBeamStart, PolyAugTemp }));
                    }
                    
                    PolyAugTemp.TransformBy(tempCS.Matrix3d.Inverse);
                    tempCS.TranslateCS(ConstructionHelpers.ConstructVector3d(0, PitchInY, 0));
                }
                // After the inner loop j is NumberOfHolesInY + 1, so this moves back
                // NumberOfHolesInY pitches to the first row before stepping one pitch in X.
                tempCS.TranslateCS(ConstructionHelpers.ConstructVector3d(0, PitchInY * (1 - j), 0));
                tempCS.TranslateCS(ConstructionHelpers.ConstructVector3d(PitchInX, 0, 0));
            }
            
            return HoleArray;
        }
        
        /// <summary>
        /// Only bolts whose norm is exactly "CSK" or "CSK SCREW" are changed; any other bolt is
        /// left as is.
        /// </summary>
        public static void ChangeBoltHolesToCSK(ref Bolt thisBolt, ref IAstObject holesOn, Joint JointObj)
        {
            //Constants holes
            if ((thisBolt.norm == "CSK") | (thisBolt.norm == "CSK SCREW"))
            {
                // ScrewDiameter is a double, so the sizes below match within 0.01 rather than by
                // equality.
                BoltHoleDefinition newHole = JointObj.CreateBoltHoleParameter();
                newHole.HoleType = eHoleType.kSunkBolt;
                newHole.HoleAlpha_e = 90;               //90deg CSK

                //Size based on BSI European standard
                //http://www.bossard.com/files/en/Content/00_Downloadbereich/Tools-Downloads-Services/Downloads_Verbindungselemente/Loecher/2011_DIN_Lochdurchmesser_DE.pdf?src=/files/de/Content/00_Downloadbereich/Tools-Downloads-Services/Downloads_Verbindungselemente/Loecher/2011_DIN_Lochdurchmesser_DE.pdf
                if (Math.Abs(thisBolt.ScrewDiameter - 12.0) < 0.01)
                {
                    //M12 Bolt
                    newHole.HoleHeadDiameter = 24;
                    newHole.HoleSunkDepth = 5.0;          //c=5.0
                }
                else if (Math.Abs(thisBolt.ScrewDiameter - 16.0) < 0.01)
                {
                    //M16 Bolt
                    newHole.HoleHeadDiameter = 32;
                    newHole.HoleSunkDepth = 7.0;           //c=7.0                    
                }
                else if (Math.Abs(thisBolt.ScrewDiameter - 20.0) < 0.01)
                {
                    //M20 Bolt
                    newHole.HoleHeadDiameter = 45;
                    newHole.HoleSunkDepth = 11.5;         //c=11.5
                }
                else if (Math.Abs(thisBolt.ScrewDiameter - 24.0) < 0.01)
                {
                    //M24 Bolt
                    newHole.HoleHeadDiameter = 48;
                    newHole.HoleSunkDepth = 11.0;         //c=11
                }
                else
                {
                    //? Bolt
                    newHole.HoleHeadDiameter = thisBolt.ScrewDiameter * 2;       //Guess                    
                    // For unlisted diameters both values scale with the screw size; e.g. 10 gives
                    // head diameter 20 and sunk depth 4.
                    newHole.HoleSunkDepth = thisBolt.ScrewDiameter * 0.4;
                }

                //Apply sunk holes
                thisBolt.ChangeHole(holesOn, newHole);
            }
        }
    }
}
