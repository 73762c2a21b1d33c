/*
 * Represents a planar structural action whose load varies, and writes it as one STEP Part 21
 * record of fourteen positional slots. WriteToP21 emits the inherited object, action and planar
 * attributes in order, then the shape aspect locating the varying load, then the optional list of
 * further loads. Plain values such as GlobalId or Name write their own text. Referenced entities
 * such as OwnerHistory, ObjectPlacement, Representation, AppliedLoad, CausedBy and
 * VaryingAppliedLoadLocation are written as "#" plus their EIN, so each must carry the EIN under
 * which its own record appears.
 */
using System;
using System.Collections.Generic;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralPlanarActionVarying : IfcStructuralPlanarAction
  {

    /// <summary>
    /// This field is written as a reference, so the shape aspect needs its own record and EIN
    /// elsewhere in the output.
    /// </summary>
    [Immediate]
    public IfcShapeAspect VaryingAppliedLoadLocation;

    /// Revelance in IFC: an optional list of subsequent loads which can be assigned to the referenced location.
    [Immediate]
    public List<IfcStructuralLoad> SubsequentAppliedLoads;

    public IfcStructuralPlanarActionVarying()
      : base()
    {

    }

    /// Emitting entity ifcstructuralplanaractionvarying to a Part 21 file.
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Slot order follows inheritance, from the root attributes down to this class's two. It must
      // not change, because readers match values by position.
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if( GlobalId == null)
      p21File.Write("$");
      else
      {
        if( GlobalId.IsDerived)
          p21File.Write("*");
        else GlobalId.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( OwnerHistory == null)
      p21File.Write("$");
      else
      {
        // A reference slot writes only "#" and the EIN, for example "#12" when OwnerHistory.EIN is
        // 12. The history record itself is not emitted here.
        if( OwnerHistory.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + OwnerHistory.EIN );
      }
      p21File.Write(",");
      if( Name == null)
      p21File.Write("$");
      else
      {
        if( Name.IsDerived)
          p21File.Write("*");
        else Name.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( Description == null)
      p21File.Write("$");
      else
      {
        if( Description.IsDerived)
          p21File.Write("*");
        else Description.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( ObjectType == null)
      p21File.Write("$");
      else
      {
        if( ObjectType.IsDerived)
          p21File.Write("*");
        else ObjectType.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( ObjectPlacement == null)
      p21File.Write("$");
      else
      {
        if( ObjectPlacement.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + ObjectPlacement.EIN );
      }
      p21File.Write(",");
      if( Representation == null)
      p21File.Write("$");
      else
      {
        if( Representation.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + Representation.EIN );
      }
      p21File.Write(",");
      if( AppliedLoad == null)
      p21File.Write("$");
      else
      {
        if( AppliedLoad.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + AppliedLoad.EIN );
      }
      p21File.Write(",");
      if( GlobalOrLocal == null)
      p21File.Write("$");
      else
      {
        if( GlobalOrLocal.IsDerived)
          p21File.Write("*");
        else GlobalOrLocal.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( DestabilizingLoad == null)
      p21File.Write("$");
      else
      {
        if( DestabilizingLoad.IsDerived)
          p21File.Write("*");
        else DestabilizingLoad.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( CausedBy == null)
      p21File.Write("$");
      else
      {
        if( CausedBy.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + CausedBy.EIN );
      }
      p21File.Write(",");
      if( ProjectedOrTrue == null)
      p21File.Write("$");
      else
      {
        if( ProjectedOrTrue.IsDerived)
          p21File.Write("*");
        else ProjectedOrTrue.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( VaryingAppliedLoadLocation == null)
      p21File.Write("$");
      else
      {
        if( VaryingAppliedLoadLocation.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + VaryingAppliedLoadLocation.EIN );
      }
      // SubsequentAppliedLoads has no IsDerived check, so unlike the slots above it can only be
      // "$" or the list's own aggregate text, never "*".
      p21File.Write(",");
      // A null SubsequentAppliedLoads is written as "$", like every other slot. The list writes
      // its own aggregate form.
      if( SubsequentAppliedLoads == null)
      p21File.Write("$");
      else SubsequentAppliedLoads.WriteToP21( p21File);
      p21File.Write(")");
    }

  }
}
