/*
 * Records a new value for one parameter of one steel object and serializes it: the base fields,
 * then the parameter id as eight bytes, then the value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>A parameter's new value on a steel object, run by ChangesFromRvtImpl.SetParameterValueImpl.</summary>
  internal class ChangeInfo_PropertyChange : ChangeInfo_BasicChange
  {
    internal ChangeInfo_PropertyChange(Guid target, ElementId parameterId, ParameterValue value) : base(SteelElementChangeType.kPropChanged, new HashSet<Guid> { target })
    {
      ParameterId = parameterId;
      ParameterValue = value;
    }

    internal ElementId ParameterId { get; private set; }

    internal ParameterValue ParameterValue { get; private set; }

    internal override void SaveTo(MemoryStream ms)
    {
      base.SaveTo(ms);
      ms.Write(BitConverter.GetBytes(ParameterId.Value), 0, sizeof(long));
      ParameterValue.SaveTo(ms);
    }

    internal override void SetFrom(byte[] buff, ref int pos)
    {
      base.SetFrom(buff, ref pos);
      // Reads back in the order SaveTo wrote, so the two methods must change together. For
      // example, pos 20 becomes 28 after the id, and then the value's reader moves it on.
      ParameterId = new ElementId(BitConverter.ToInt64(buff, pos)); pos += sizeof(long);
      ParameterValue = SteelModelUtilities.DeserializeParamValue(buff, ref pos);
    }
  }
}
