using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// The activity applied to one or more structural members or connections within the structural domain. It describes the load or influence applied to a structural model or to its members or connections.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// This entity defines the activity of a structural analysis model, which can be applied to structural members or connections. The activity specifies e.g. the load or influence applied to a model or to its members or connections. The entity <code>IfcStructuralActivity</code> is the abstract supertype for all loading and similar entities.
    /// </para>
    /// <para>
    /// NOTE In the case of a reactive influence, the influence applied is a degree of freedom linked to a specific boundary condition, for example the assigned vertical influence of a support. The influence value is unknown at the beginning of any solution to the analysis problem. Once the analysis is solved, the influence resultant at the support is given by the reaction or actions needed to counteract the load.
    /// </para>
    /// </remarks>
    public class IfcStructuralActivity : IfcProduct
    {
        /// <summary>
        /// The structural load that is applied by the structural activity.This may be a single, point, surface or line load.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// The structural actions or actions within the structural analysis model that is applied by the structural activity. This may be a single, point, curve or surface load.
        /// </para>
        /// <para>
        /// NOTE It is intended that the attribute is of type <code>IfcStructuralLoad</code>, which is supertype of various specific loads.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcStructuralLoad AppliedLoad;


        /// <summary>
        /// Specification, if the structural load is applied within the global, or the local, coordinate system.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>Determines if the structural action is applied to the global or local coordinate system.</para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcGlobalOrLocalEnum GlobalOrLocal;

        /// <summary>
        /// Reference to the structural model entity used to apply the activity to the structural member or connection.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>The reference to the structural model entity used to apply the activity to the structural member or connection.</para>
        /// </remarks>
        [InverseAttribute()]
        public IfcRelConnectsStructuralActivity AssignedToStructuralItem;

        /// <summary>Constructor for IfcStructuralActivity</summary>
        public IfcStructuralActivity()
        {
        }

        /// <summary>
        /// Writes this activity as one STEP record: the upper-cased type name, then the attributes
        /// in schema order, inherited IfcProduct ones first, then AppliedLoad and GlobalOrLocal. A
        /// reader matches values by position, so adding, dropping or reordering a write shifts
        /// every later attribute.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Uses the runtime type name, so a subclass that does not override this method still
            // gets its own entity keyword but only this class's attribute list.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (GlobalId == null) p21File.Write("$");
            else if (GlobalId.IsDerived) p21File.Write("*");
            else { GlobalId.WriteToP21(p21File); }
            // Commas go between attributes only, never after the last, so every attribute slot
            // must still be written even when empty.
            p21File.Write(",");
            // Each attribute follows the same three-way rule: null gives "$" (unset), a derived
            // value gives "*", and anything else writes its value.
            if (OwnerHistory == null) p21File.Write("$");
            else if (OwnerHistory.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + OwnerHistory.EIN); }
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            p21File.Write(",");
            if (ObjectType == null) p21File.Write("$");
            else if (ObjectType.IsDerived) p21File.Write("*");
            else { ObjectType.WriteToP21(p21File); }
            p21File.Write(",");
            // References to other entities are written as "#" plus the target's EIN, so the target
            // must have its number assigned before this record is written.
            if (ObjectPlacement == null) p21File.Write("$");
            else if (ObjectPlacement.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + ObjectPlacement.EIN); }
            p21File.Write(",");
            if (Representation == null) p21File.Write("$");
            else if (Representation.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + Representation.EIN); }
            p21File.Write(",");
            // Written after the seven IfcProduct attributes, so AppliedLoad is the eighth value in
            // the record.
            if (AppliedLoad == null) p21File.Write("$");
            else if (AppliedLoad.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + AppliedLoad.EIN); }
            p21File.Write(",");
            // GlobalOrLocal is still tested against null like the reference attributes, so an
            // unset enum value comes out as "$".
            if (GlobalOrLocal == null) p21File.Write("$");
            else if (GlobalOrLocal.IsDerived) p21File.Write("*");
            else { GlobalOrLocal.WriteToP21(p21File); }
            // The record stops at the last explicit attribute. The inverse
            // AssignedToStructuralItem is never written, because inverses come from the
            // relationship that points here.
            p21File.Write(")");
        }
    }
}
