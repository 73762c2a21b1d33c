/*
 * Defines IFC2X3 schema entity classes that write themselves as STEP Part 21 instance records
 * through overrides of WriteToP21. Each writer emits the runtime type name in upper case, an
 * opening parenthesis, the attribute slots in schema order separated by commas, and a closing
 * parenthesis, with inherited attributes first and the class's own after them. A null attribute
 * becomes $ and one flagged IsDerived becomes *. An entity reference becomes # followed by the
 * referenced instance's EIN, and any other value writes itself through its own WriteToP21 into the
 * same StreamWriter. The Inverse field shown is not written, because a Part 21 record identifies
 * each value only by its position.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    #region Entity classes 

    /// <summary>
    /// IfcSystemFurnitureElementType
    /// </summary>
    public class IfcSystemFurnitureElementType : IfcFurnishingElementType
    {
        #region Constructor
        /// <summary>
        /// Adds no attributes of its own, so its record carries nine inherited slots, and the
        /// writer below is the one place that spells out their order.
        /// </summary>
        public IfcSystemFurnitureElementType()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            // Only the TYPENAME(...) part is produced here; this method writes no instance number
            // before it and no semicolon after it.
            p21File.Write("(");

            // GlobalId fills the first of nine positional slots. For example, a null GlobalId and
            // an OwnerHistory with EIN 5 start the record as IFCSYSTEMFURNITUREELEMENTTYPE($,#5,
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            // Commas go only between slots, never after the last one, so there must always be one
            // separator fewer than attributes: eight here for nine slots.
            p21File.Write(",");

            // OwnerHistory is an entity reference, so its contents are not written. The writer
            // emits # and the EIN that numbers that instance instead, giving #5 when its EIN is 5.
            if (this.OwnerHistory == null)
                p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.OwnerHistory.EIN);
            p21File.Write(",");

            if (this.Name == null)
                p21File.Write("$");
            else if (this.Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");

            if (this.Description == null)
                p21File.Write("$");
            else if (this.Description.IsDerived)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ApplicableOccurrence == null)
                p21File.Write("$");
            else if (this.ApplicableOccurrence.IsDerived)
                p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");

            // The two list slots have no $ or * branch. Everything written for each of them comes
            // from calling WriteToP21 on the list itself.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");

            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");

            if (this.Tag == null)
                p21File.Write("$");
            else if (this.Tag.IsDerived)
                p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");

            // ElementType is the ninth and last slot, which is why no comma follows it before the
            // closing parenthesis.
            if (this.ElementType == null)
                p21File.Write("$");
            else if (this.ElementType.IsDerived)
                p21File.Write("*");
            else
                ElementType.WriteToP21(p21File);

            p21File.Write(")");

        } //write

    } //IfcSystemFurnitureElementType
    /// <summary>
    /// IfcGeneralMaterialProperties
    /// </summary>
    public class IfcGeneralMaterialProperties : IfcMaterialProperties
    {
        #region Attributes
        /// <summary>
        /// These three optional Immediate measures are written after the inherited Material slot,
        /// giving four slots in all. Any of them left null leaves $ in its place.
        /// </summary>
        [Immediate]
        public IfcMolecularWeightMeasure MolecularWeight; //optional
        [Immediate]
        public IfcNormalisedRatioMeasure Porosity; //optional
        [Immediate]
        public IfcMassDensityMeasure MassDensity; //optional
        #endregion

        #region Constructor
        public IfcGeneralMaterialProperties()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            // Material is the one inherited slot and is written as a #EIN reference. For example,
            // Material with EIN 12 and all three measures null gives
            // IFCGENERALMATERIALPROPERTIES(#12,$,$,$).
            if (this.Material == null)
                p21File.Write("$");
            else if (this.Material.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.Material.EIN);
            p21File.Write(",");

            // MolecularWeight, Porosity and MassDensity are written in their field declaration
            // order. Swapping two of them here would swap their meaning for anything that reads
            // the record.
            if (this.MolecularWeight == null)
                p21File.Write("$");
            else if (this.MolecularWeight.IsDerived)
                p21File.Write("*");
            else
                MolecularWeight.WriteToP21(p21File);
            p21File.Write(",");

            if (this.Porosity == null)
                p21File.Write("$");
            else if (this.Porosity.IsDerived)
                p21File.Write("*");
            else
                Porosity.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MassDensity == null)
                p21File.Write("$");
            else if (this.MassDensity.IsDerived)
                p21File.Write("*");
            else
                MassDensity.WriteToP21(p21File);

            p21File.Write(")");

        } //write

    } //IfcGeneralMaterialProperties
    /// <summary>
    /// IfcGeneralProfileProperties
    /// </summary>
    public class IfcGeneralProfileProperties : IfcProfileProperties
    {
        #region Attributes
        /// <summary>
        /// Five optional measures are appended after the two slots of IfcProfileProperties, giving
        /// seven slots that subclasses must reproduce in the same order.
        /// </summary>
        [Immediate]
        public IfcMassPerLengthMeasure PhysicalWeight; //optional
        [Immediate]
        public IfcPositiveLengthMeasure Perimeter; //optional
        [Immediate]
        public IfcPositiveLengthMeasure MinimumPlateThickness; //optional
        [Immediate]
        public IfcPositiveLengthMeasure MaximumPlateThickness; //optional
        [Immediate]
        public IfcAreaMeasure CrossSectionArea; //optional
        #endregion

        #region Constructor
        public IfcGeneralProfileProperties()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            // The first two slots repeat exactly what the IfcProfileProperties writer emits. This
            // override replaces that writer rather than calling it, so the inherited attributes
            // have to be written here again.
            if (this.ProfileName == null)
                p21File.Write("$");
            else if (this.ProfileName.IsDerived)
                p21File.Write("*");
            else
                ProfileName.WriteToP21(p21File);
            p21File.Write(",");

            // ProfileDefinition is written as a # reference to its EIN, while ProfileName and the
            // measures below serialize their own values.
            if (this.ProfileDefinition == null)
                p21File.Write("$");
            else if (this.ProfileDefinition.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.ProfileDefinition.EIN);
            p21File.Write(",");

            // The measures follow the order PhysicalWeight, Perimeter, MinimumPlateThickness,
            // MaximumPlateThickness, CrossSectionArea. For example, only Perimeter set, with a
            // null ProfileName and EIN 42, yields
            // IFCGENERALPROFILEPROPERTIES($,#42,$,<perimeter>,$,$,$).
            if (this.PhysicalWeight == null)
                p21File.Write("$");
            else if (this.PhysicalWeight.IsDerived)
                p21File.Write("*");
            else
                PhysicalWeight.WriteToP21(p21File);
            p21File.Write(",");

            if (this.Perimeter == null)
                p21File.Write("$");
            else if (this.Perimeter.IsDerived)
                p21File.Write("*");
            else
                Perimeter.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MinimumPlateThickness == null)
                p21File.Write("$");
            else if (this.MinimumPlateThickness.IsDerived)
                p21File.Write("*");
            else
                MinimumPlateThickness.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MaximumPlateThickness == null)
                p21File.Write("$");
            else if (this.MaximumPlateThickness.IsDerived)
                p21File.Write("*");
            else
                MaximumPlateThickness.WriteToP21(p21File);
            p21File.Write(",");

            if (this.CrossSectionArea == null)
                p21File.Write("$");
            else if (this.CrossSectionArea.IsDerived)
                p21File.Write("*");
            else
                CrossSectionArea.WriteToP21(p21File);

            p21File.Write(")");

        } //write

    } //IfcGeneralProfileProperties
    /// <summary>
    /// IfcStructuralProfileProperties
    /// </summary>
    public class IfcStructuralProfileProperties : IfcGeneralProfileProperties
    {
        #region Attributes
        /// <summary>
        /// Sixteen optional section constants follow the seven slots inherited from
        /// IfcGeneralProfileProperties, for twenty-three slots in all. Only these Immediate fields
        /// and the inherited ones appear in the record.
        /// </summary>
        [Immediate]
        public IfcMomentOfInertiaMeasure TorsionalConstantX; //optional
        [Immediate]
        public IfcMomentOfInertiaMeasure MomentOfInertiaYZ; //optional
        [Immediate]
        public IfcMomentOfInertiaMeasure MomentOfInertiaY; //optional
        [Immediate]
        public IfcMomentOfInertiaMeasure MomentOfInertiaZ; //optional
        [Immediate]
        public IfcWarpingConstantMeasure WarpingConstant; //optional
        [Immediate]
        public IfcLengthMeasure ShearCentreZ; //optional
        [Immediate]
        public IfcLengthMeasure ShearCentreY; //optional
        [Immediate]
        public IfcAreaMeasure ShearDeformationAreaZ; //optional
        [Immediate]
        public IfcAreaMeasure ShearDeformationAreaY; //optional
        [Immediate]
        public IfcSectionModulusMeasure MaximumSectionModulusY; //optional
        [Immediate]
        public IfcSectionModulusMeasure MinimumSectionModulusY; //optional
        [Immediate]
        public IfcSectionModulusMeasure MaximumSectionModulusZ; //optional
        [Immediate]
        public IfcSectionModulusMeasure MinimumSectionModulusZ; //optional
        [Immediate]
        public IfcSectionModulusMeasure TorsionalSectionModulus; //optional
        [Immediate]
        public IfcLengthMeasure CentreOfGravityInX; //optional
        [Immediate]
        public IfcLengthMeasure CentreOfGravityInY; //optional
        #endregion

        #region Constructor
        public IfcStructuralProfileProperties()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            // The type name comes from GetType, so this record starts
            // IFCSTRUCTURALPROFILEPROPERTIES( even though most of its slots are shared with the
            // base class.
            p21File.Write("(");

            // All seven inherited slots are written again in the base order before the sixteen new
            // ones. Any change to the attribute list of either base class has to be mirrored in
            // this writer as well.
            if (this.ProfileName == null)
                p21File.Write("$");
            else if (this.ProfileName.IsDerived)
                p21File.Write("*");
            else
                ProfileName.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ProfileDefinition == null)
                p21File.Write("$");
            else if (this.ProfileDefinition.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.ProfileDefinition.EIN);
            p21File.Write(",");

            if (this.PhysicalWeight == null)
                p21File.Write("$");
            else if (this.PhysicalWeight.IsDerived)
                p21File.Write("*");
            else
                PhysicalWeight.WriteToP21(p21File);
            p21File.Write(",");

            if (this.Perimeter == null)
                p21File.Write("$");
            else if (this.Perimeter.IsDerived)
                p21File.Write("*");
            else
                Perimeter.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MinimumPlateThickness == null)
                p21File.Write("$");
            else if (this.MinimumPlateThickness.IsDerived)
                p21File.Write("*");
            else
                MinimumPlateThickness.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MaximumPlateThickness == null)
                p21File.Write("$");
            else if (this.MaximumPlateThickness.IsDerived)
                p21File.Write("*");
            else
                MaximumPlateThickness.WriteToP21(p21File);
            p21File.Write(",");

            if (this.CrossSectionArea == null)
                p21File.Write("$");
            else if (this.CrossSectionArea.IsDerived)
                p21File.Write("*");
            else
                CrossSectionArea.WriteToP21(p21File);
            p21File.Write(",");

            // The sixteen new slots follow field declaration order, which puts ShearCentreZ before
            // ShearCentreY and the Z shear area before the Y one. The Y/Z pairs are therefore not
            // in alphabetical order, and their positions carry their meaning.
            if (this.TorsionalConstantX == null)
                p21File.Write("$");
            else if (this.TorsionalConstantX.IsDerived)
                p21File.Write("*");
            else
                TorsionalConstantX.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MomentOfInertiaYZ == null)
                p21File.Write("$");
            else if (this.MomentOfInertiaYZ.IsDerived)
                p21File.Write("*");
            else
                MomentOfInertiaYZ.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MomentOfInertiaY == null)
                p21File.Write("$");
            else if (this.MomentOfInertiaY.IsDerived)
                p21File.Write("*");
            else
                MomentOfInertiaY.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MomentOfInertiaZ == null)
                p21File.Write("$");
            else if (this.MomentOfInertiaZ.IsDerived)
                p21File.Write("*");
            else
                MomentOfInertiaZ.WriteToP21(p21File);
            p21File.Write(",");

            if (this.WarpingConstant == null)
                p21File.Write("$");
            else if (this.WarpingConstant.IsDerived)
                p21File.Write("*");
            else
                WarpingConstant.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ShearCentreZ == null)
                p21File.Write("$");
            else if (this.ShearCentreZ.IsDerived)
                p21File.Write("*");
            else
                ShearCentreZ.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ShearCentreY == null)
                p21File.Write("$");
            else if (this.ShearCentreY.IsDerived)
                p21File.Write("*");
            else
                ShearCentreY.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ShearDeformationAreaZ == null)
                p21File.Write("$");
            else if (this.ShearDeformationAreaZ.IsDerived)
                p21File.Write("*");
            else
                ShearDeformationAreaZ.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ShearDeformationAreaY == null)
                p21File.Write("$");
            else if (this.ShearDeformationAreaY.IsDerived)
                p21File.Write("*");
            else
                ShearDeformationAreaY.WriteToP21(p21File);
            p21File.Write(",");

            // The four section moduli run maximum Y, minimum Y, maximum Z, minimum Z, then the
            // torsional modulus. Each is optional and falls back to $ when null.
            if (this.MaximumSectionModulusY == null)
                p21File.Write("$");
            else if (this.MaximumSectionModulusY.IsDerived)
                p21File.Write("*");
            else
                MaximumSectionModulusY.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MinimumSectionModulusY == null)
                p21File.Write("$");
            else if (this.MinimumSectionModulusY.IsDerived)
                p21File.Write("*");
            else
                MinimumSectionModulusY.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MaximumSectionModulusZ == null)
                p21File.Write("$");
            else if (this.MaximumSectionModulusZ.IsDerived)
                p21File.Write("*");
            else
                MaximumSectionModulusZ.WriteToP21(p21File);
            p21File.Write(",");

            if (this.MinimumSectionModulusZ == null)
                p21File.Write("$");
            else if (this.MinimumSectionModulusZ.IsDerived)
                p21File.Write("*");
            else
                MinimumSectionModulusZ.WriteToP21(p21File);
            p21File.Write(",");

            if (this.TorsionalSectionModulus == null)
                p21File.Write("$");
            else if (this.TorsionalSectionModulus.IsDerived)
                p21File.Write("*");
            else
                TorsionalSectionModulus.WriteToP21(p21File);
            p21File.Write(",");

            if (this.CentreOfGravityInX == null)
                p21File.Write("$");
            else if (this.CentreOfGravityInX.IsDerived)
                p21File.Write("*");
            else
                CentreOfGravityInX.WriteToP21(p21File);
            p21File.Write(",");

            // CentreOfGravityInY is the twenty-third and last slot, so no comma follows it.
            if (this.CentreOfGravityInY == null)
                p21File.Write("$");
            else if (this.CentreOfGravityInY.IsDerived)
                p21File.Write("*");
            else
                CentreOfGravityInY.WriteToP21(p21File);

            p21File.Write(")");

        } //write

    } //IfcStructuralProfileProperties
    /// <summary>
    /// IfcProfileProperties
    /// </summary>
    public class IfcProfileProperties : P21Instance
    {
        #region Attributes
        /// <summary>
        /// ProfileName is optional. ProfileDefinition is marked required, but this writer still
        /// prints $ when it is null.
        /// </summary>
        [Immediate]
        public IfcLabel ProfileName; //optional
        [Immediate]
        public IfcProfileDef ProfileDefinition; //required
        #endregion

        #region Constructor
        public IfcProfileProperties()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            // With a null ProfileName and a ProfileDefinition whose EIN is 42, this writes
            // IFCPROFILEPROPERTIES($,#42).
            p21File.Write("(");

            if (this.ProfileName == null)
                p21File.Write("$");
            else if (this.ProfileName.IsDerived)
                p21File.Write("*");
            else
                ProfileName.WriteToP21(p21File);
            p21File.Write(",");

            // ProfileDefinition is the second and last slot, so it is followed directly by the
            // closing parenthesis.
            if (this.ProfileDefinition == null)
                p21File.Write("$");
            else if (this.ProfileDefinition.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.ProfileDefinition.EIN);

            p21File.Write(")");

        } //write

    } //IfcProfileProperties
    /// <summary>
    /// IfcGeometricCurveSet
    /// </summary>
    public class IfcGeometricCurveSet : IfcGeometricSet
    {
        #region Constructor
        /// <summary>
        /// Adds no attributes, so its record has only the Elements slot inherited from
        /// IfcGeometricSet. Because the type name comes from GetType, the record starts
        /// IFCGEOMETRICCURVESET(.
        /// </summary>
        public IfcGeometricCurveSet()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            // Elements is the only slot, so no separator is written. The list writes its own
            // content between the parentheses.
            Elements.WriteToP21(p21File);

            p21File.Write(")");

        } //write

    } //IfcGeometricCurveSet
    /// <summary>
    /// IfcGeometricSet
    /// </summary>
    public class IfcGeometricSet : IfcGeometricRepresentationItem
    {
        #region Attributes
        /// <summary>
        /// Elements is a list of the IfcGeometricSetSelect type, so its members can be any type
        /// that select admits. It is the one slot in the record.
        /// </summary>
        [Immediate]
        public List<IfcGeometricSetSelect> Elements; //required
        #endregion

        #region Constructor
        public IfcGeometricSet()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            // GetType().Name reflects the runtime type, so a subclass that did not override this
            // method would put its own name here instead of IFCGEOMETRICSET.
            p21File.Write("(");

            Elements.WriteToP21(p21File);

            p21File.Write(")");

        } //write

    } //IfcGeometricSet
    /// <summary>
    /// IfcGeometricRepresentationContext
    /// </summary>
    public class IfcGeometricRepresentationContext : IfcRepresentationContext
    {
        #region Attributes
        /// <summary>
        /// The four Immediate fields here are written after the two inherited slots
        /// ContextIdentifier and ContextType, giving six slots in the record.
        /// </summary>
        [Immediate]
        public IfcDimensionCount CoordinateSpaceDimension; //required
        /// <summary>
        /// Precision is an optional REAL wrapper, so a null value gives $ in the fourth slot.
        /// </summary>
        [Immediate]
        public REAL Precision; //optional
        /// <summary>
        /// WorldCoordinateSystem is tested through its Value member, not for null itself. The field
        /// therefore has to hold a wrapper object before writing, even when that wrapper holds
        /// nothing.
        /// </summary>
        [Immediate]
        public IfcAxis2Placement WorldCoordinateSystem; //required
        [Immediate]
        public IfcDirection TrueNorth; //optional
        /// <summary>
        /// HasSubContexts is an inverse collection and WriteToP21 does not write it, so it adds no
        /// slot to the record.
        /// </summary>
        [Inverse]
        public List<IfcGeometricRepresentationSubContext> HasSubContexts; //SET [0:?] OF IfcGeometricRepresentationSubContext FOR ParentContext
        #endregion

        #region Constructor
        public IfcGeometricRepresentationContext()
            : base()
        {
        }
        #endregion

        //constructor

        public override void WriteToP21(StreamWriter p21File)
        {
            //Save the type name in uppper case

            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            // ContextIdentifier and ContextType come from the base class and take the first two
            // slots, ahead of this class's own attributes.
            if (this.ContextIdentifier == null)
                p21File.Write("$");
            else if (this.ContextIdentifier.IsDerived)
                p21File.Write("*");
            else
                ContextIdentifier.WriteToP21(p21File);
            p21File.Write(",");

            if (this.ContextType == null)
                p21File.Write("$");
            else if (this.ContextType.IsDerived)
                p21File.Write("*");
            else
                ContextType.WriteToP21(p21File);
            p21File.Write(",");

            if (this.CoordinateSpaceDimension == null)
                p21File.Write("$");
            else if (this.CoordinateSpaceDimension.IsDerived)
                p21File.Write("*");
            else
                CoordinateSpaceDimension.WriteToP21(p21File);
            p21File.Write(",");

            if (this.Precision == null)
                p21File.Write("$");
            else if (this.Precision.IsDerived)
                p21File.Write("*");
            else
                Precision.WriteToP21(p21File);
            p21File.Write(",");

            // A null Value yields $, a derived Value yields *, and otherwise the wrapper's own
            // WriteToP21 writes whichever item the select currently holds.
            if (this.WorldCoordinateSystem.Value == null)
                p21File.Write("$");
            else if (WorldCoordinateSystem.Value.IsDerived)
                p21File.Write("*");
            else
                WorldCoordinateSystem.WriteToP21(p21File);
            p21File.Write(",");

            // TrueNorth is an entity reference, so it is written as # plus its EIN rather than by
            // its own writer. For example, a TrueNorth with EIN 7 ends the record with ,#7).
            if (TrueNorth == null)
                p21File.Write("$");
            else if (this.TrueNorth.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.TrueNorth.EIN);

            p21File.Write(")");

        } //write

    } //IfcGeometricRepresentationContext
    #endregion
}
