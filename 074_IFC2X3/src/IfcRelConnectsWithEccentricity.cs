/*
 * Writes an eccentric structural connection as one P21 entity record: the upper-cased type name,
 * then each attribute in order, comma-separated inside parentheses, ending with
 * ConnectionConstraint. Each attribute becomes "$" when null, "*" when marked derived, "#" plus
 * its EIN for an entity reference, or the value's own WriteToP21 output otherwise.
 */
using System;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// A connection between a structural member and a structural connection that does not align with the primary connection geometry, i.e. an eccentric connection.
    /// </summary>
    public class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember {
        /// <summary>
        /// Geometric representation of the eccentric connection.
        /// </summary>
        [ImmediateAttribute]public IfcConnectionGeometry ConnectionConstraint;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // GetType() gives the runtime type, so this instance writes
            // "IFCRELCONNECTSWITHECCENTRICITY(" but a subclass would write its own name.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#"+OwnerHistory.EIN);
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            // Entity references are written as "#" plus EIN, not inline, so the referenced
            // instance must be written elsewhere in the file under that number.
            if (RelatingStructuralMember == null) p21File.Write("$"); else if (RelatingStructuralMember.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingStructuralMember.EIN);
            p21File.Write(",");
            if (RelatedStructuralConnection == null) p21File.Write("$"); else if (RelatedStructuralConnection.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatedStructuralConnection.EIN);
            p21File.Write(",");
            if (AppliedCondition == null) p21File.Write("$"); else if (AppliedCondition.IsDerived) p21File.Write("*"); else p21File.Write("#"+AppliedCondition.EIN);
            p21File.Write(",");
            if (AdditionalConditions == null) p21File.Write("$"); else if (AdditionalConditions.IsDerived) p21File.Write("*"); else p21File.Write("#"+AdditionalConditions.EIN);
            p21File.Write(",");
            // SupportedLength is a value, so it serializes itself instead of being written as a
            // reference.
            if (SupportedLength == null) p21File.Write("$"); else if (SupportedLength.IsDerived) p21File.Write("*"); else SupportedLength.WriteToP21(p21File);
            p21File.Write(",");
            if (ConditionCoordinateSystem == null) p21File.Write("$"); else if (ConditionCoordinateSystem.IsDerived) p21File.Write("*"); else p21File.Write("#"+ConditionCoordinateSystem.EIN);
            p21File.Write(",");
            // Attribute positions are fixed, so this own attribute must stay after the six
            // inherited ones; reordering shifts every field a reader parses.
            if (ConnectionConstraint == null) p21File.Write("$"); else if (ConnectionConstraint.IsDerived) p21File.Write("*"); else p21File.Write("#"+ConnectionConstraint.EIN);
            // Only the closing parenthesis is written; any terminator after it is left to the
            // caller.
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
