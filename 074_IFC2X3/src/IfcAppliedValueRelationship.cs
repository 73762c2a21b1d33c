using System;
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3 {

	/// <summary>
	/// <p> 
	///  This entity defines a relationship amongst a number of <see cref="IfcAppliedValue"/>s that contribute to a total by use of an <see cref="IfcArithmeticOperatorEnum"/>. It makes an engineering estimator for as-designed versus as-built estimating possible. In the case of SUM, each of the constituent components of the cost total when added together will equal the total.</p><p> 
	///  <b> Example</b></p><p> 
	/// <pre>
	/// The IfcAppliedValueRelationship indicates the use of cost items as part of an estimate and the method of being used in the estimate. So for example, it is possible to indicate that the structural steel package has a cost of $22734 because it is made up of the following package items: the steel cost item at $13234 and the steel fabrication package of $9500. These kind of relationships can be built up into complex trees using the features of the <see cref="IfcAppliedValueRelationship"/>.</pre></p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcAppliedValueRelationship;
	///   ComponentOfTotal : IfcAppliedValue;
	///   Components : LIST [1:?] OF IfcAppliedValue;
	///   ArithmeticOperator : IfcArithmeticOperatorEnum;
	///   Name : OPTIONAL IfcLabel;
	///   Description : OPTIONAL IfcText;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcAppliedValueRelationship : P21Instance {
        /// <summary>
		/// The value that is the summation of the given subvalues or components.
		/// </summary>
		[ImmediateAttribute]
        public IfcAppliedValue ComponentOfTotal;
        /// <summary>
		/// A list of the individual applied values that compose the total.
		/// </summary>
		[ImmediateAttribute]
        public List<IfcAppliedValue> Components;
        /// <summary>
		/// The mathematical operator that defines how the components are added together to form the total.
		/// </summary>
		[ImmediateAttribute]
        public IfcArithmeticOperatorEnum ArithmeticOperator;
        /// <summary>
		/// Name of the applied value relationship  used for presentation purposes.
		/// </summary>
		[ImmediateAttribute]
        public IfcLabel Name;
        /// <summary>
		/// Description of the applied value relationship used for presentation purposes.
		/// </summary>
		[ImmediateAttribute]
        public IfcText Description;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcAppliedValueRelationship()
        {
        }
        /// <summary>
        /// Writes the relationship as one entry: the total as a reference, then the component list,
        /// the operator, the name and the description.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			if (ComponentOfTotal == null) p21File.Write("$");
			else if (ComponentOfTotal.IsDerived) p21File.Write("*");
			else p21File.Write("#" + ComponentOfTotal.EIN);
			p21File.Write(",");
			// The component list has no null or derived check. A null Components list is handed to
			// the list writer as is, and it is never written as "$". The schema requires at least
			// one entry.
			Components.WriteToP21(p21File);
			p21File.Write(",");
			// The operator enum goes through the same null and derived handling as the other
			// values and is written by its own writer.
			if (ArithmeticOperator == null) p21File.Write("$");
			else if (ArithmeticOperator.IsDerived) p21File.Write("*");
			else ArithmeticOperator.WriteToP21(p21File);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
