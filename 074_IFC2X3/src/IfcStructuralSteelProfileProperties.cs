/*
 * Writes steel profile properties as a single STEP Part 21 instance: the upper-cased runtime type
 * name and 27 comma-separated attributes in parentheses. The first 23 are inherited. The last four
 * are the fields declared in this class, written in declaration order. Every slot takes one of
 * three forms: $ for unset, * when the value reports IsDerived, or the value itself.
 * ProfileDefinition is the only slot written as a # reference; all others delegate to their own
 * WriteToP21. Nothing after the closing parenthesis is written here, so the instance label and
 * terminator are left to whoever calls this.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcStructuralSteelProfileProperties:IfcStructuralProfileProperties
    {
        /// <summary>
        /// This field and the three after it are this class's only additions. They fill slots 24 to
        /// 27, after all inherited attributes.
        /// </summary>
        [Immediate]
        public IfcAreaMeasure ShearAreaZ;
        /// <summary>
        /// Written after ShearAreaZ, the same Z-then-Y order used for ShearCentre and
        /// ShearDeformationArea.
        /// </summary>
        [Immediate]
        public IfcAreaMeasure ShearAreaY;
        /// <summary>
        /// Plastic shape factors go Y then Z, the reverse of the shear attributes. Keep this order,
        /// because slots are matched by position.
        /// </summary>
        [Immediate]
        public IfcPositiveRatioMeasure PlasticShapeFactorY;
        [Immediate]
        public IfcPositiveRatioMeasure PlasticShapeFactorZ;
        /// <summary>
        /// Fields declared in this class start null, so until they are assigned they come out as $.
        /// </summary>
        public IfcStructuralSteelProfileProperties()
        :base()
        {
        }
        /// <summary>
        /// Each attribute block writes exactly one slot, and a comma follows every slot but the
        /// last: 27 slots and 26 commas. With only ProfileDefinition set to an object whose EIN is
        /// 4, the output begins IFCSTRUCTURALSTEELPROFILEPROPERTIES($,#4,$ and ends with 24 more $
        /// slots before the closing parenthesis.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            // The runtime type name is upper-cased, so a subclass that relied on this method would
            // be written under its own name.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.ProfileName==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ProfileName.IsDerived == true)
            {
                // * is written instead of the value whenever the value object reports IsDerived,
                // whatever data it carries.
                p21File.Write("*");                
            }
            else
            {
               this.ProfileName.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ProfileDefinition==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ProfileDefinition.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // The linked profile's contents are not written here, only # and its EIN. That
             // instance must appear in the output under the same EIN for the reference to resolve.
             p21File.Write("#"+this.ProfileDefinition.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.PhysicalWeight==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.PhysicalWeight.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               // From here on every attribute is a measure or label that formats itself, so number
               // formatting is decided by those value types, not by this method.
               this.PhysicalWeight.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Perimeter==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Perimeter.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.Perimeter.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MinimumPlateThickness==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MinimumPlateThickness.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MinimumPlateThickness.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MaximumPlateThickness==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MaximumPlateThickness.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MaximumPlateThickness.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.CrossSectionArea==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.CrossSectionArea.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.CrossSectionArea.WriteToP21(p21File);
            }
            }
        
        
            // TorsionalConstantX fills slot 8. The three moments of inertia follow it in the order
            // YZ, Y, Z.
            p21File.Write(",");
            
                    if(this.TorsionalConstantX==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.TorsionalConstantX.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.TorsionalConstantX.WriteToP21(p21File);
            }
            }
        
        
            // MomentOfInertiaYZ comes before MomentOfInertiaY and MomentOfInertiaZ. Moving it
            // would misassign all three.
            p21File.Write(",");
            
                    if(this.MomentOfInertiaYZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MomentOfInertiaYZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MomentOfInertiaYZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MomentOfInertiaY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MomentOfInertiaY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MomentOfInertiaY.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MomentOfInertiaZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MomentOfInertiaZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MomentOfInertiaZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.WarpingConstant==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.WarpingConstant.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.WarpingConstant.WriteToP21(p21File);
            }
            }
        
        
            // The shear centre is written Z first, then Y, and the shear deformation areas keep
            // that same order.
            p21File.Write(",");
            
                    if(this.ShearCentreZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ShearCentreZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ShearCentreZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ShearCentreY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ShearCentreY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ShearCentreY.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ShearDeformationAreaZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ShearDeformationAreaZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ShearDeformationAreaZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ShearDeformationAreaY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ShearDeformationAreaY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ShearDeformationAreaY.WriteToP21(p21File);
            }
            }
        
        
            // The four section moduli alternate maximum and minimum: Y pair first, then Z pair.
            p21File.Write(",");
            
                    if(this.MaximumSectionModulusY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MaximumSectionModulusY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MaximumSectionModulusY.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MinimumSectionModulusY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MinimumSectionModulusY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MinimumSectionModulusY.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MaximumSectionModulusZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MaximumSectionModulusZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MaximumSectionModulusZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.MinimumSectionModulusZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.MinimumSectionModulusZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.MinimumSectionModulusZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.TorsionalSectionModulus==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.TorsionalSectionModulus.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.TorsionalSectionModulus.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.CentreOfGravityInX==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.CentreOfGravityInX.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.CentreOfGravityInX.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.CentreOfGravityInY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.CentreOfGravityInY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.CentreOfGravityInY.WriteToP21(p21File);
            }
            }
        
        
            // Slot 23, CentreOfGravityInY, closed the inherited attributes. ShearAreaZ opens the
            // four slots taken from this class's fields.
            p21File.Write(",");
            
                    if(this.ShearAreaZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ShearAreaZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ShearAreaZ.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ShearAreaY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ShearAreaY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ShearAreaY.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.PlasticShapeFactorY==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.PlasticShapeFactorY.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.PlasticShapeFactorY.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.PlasticShapeFactorZ==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.PlasticShapeFactorZ.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.PlasticShapeFactorZ.WriteToP21(p21File);
            }
            }
        
        
            // Closing parenthesis after slot 27. No comma precedes it, because the last block
            // writes none.
            p21File.Write(")");
            
        }
    }
}
