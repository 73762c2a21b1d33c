using System;
using System.IO;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnections.ASRvtModeler
{
  /// <summary>
  /// The modeler that builds steel bodies for the CAD host: it holds the host solid of one element, tagged with the
  /// element's uid, and tells listeners each time it processes a body.
  /// </summary>
  public class RevitModeler : IModeler
  {
    public static event Action OnModelerProcessing;

    /// <summary>The id the steel engine gave this modeler's factory; negative until it is registered.</summary>
    public static int ModelerType { get; set; } = -1;

    public Solid Solid { get; private set; }

    public Guid Tag { get; private set; }

    public int SubTag { get; private set; }

    public void SetTag(Guid uid, int subTag = 0)
    {
      Tag = uid;
      SubTag = subTag;
    }

    public void AcquireBody(Solid solid)
    {
      OnModelerProcessing?.Invoke();
      Solid = solid;
    }

    /// <summary>Where the solid is placed: the transforms applied to it, in millimetres.</summary>
    public Autodesk.AdvanceSteel.Geometry.Matrix3d Placement { get; private set; } = Autodesk.AdvanceSteel.Geometry.Matrix3d.kIdentity;

    public void TransformBy(Autodesk.AdvanceSteel.Geometry.Matrix3d matrix) => Placement = matrix * Placement;

    public IModeler Copy()
    {
      var copy = new RevitModeler { Solid = Solid == null ? null : SolidUtils.Clone(Solid), Placement = Placement };
      copy.SetTag(Tag, SubTag);
      return copy;
    }

    /// <summary>Writes the tag; the host keeps the solid itself, so a read-back modeler is rebuilt from the element.</summary>
    public void SaveTo(MemoryStream ms)
    {
      ms.Write(Tag.ToByteArray(), 0, 16);
      ms.Write(BitConverter.GetBytes(SubTag), 0, sizeof(int));
    }

    public void ReadFrom(byte[] buff, ref int nIdx)
    {
      byte[] uid = new byte[16];
      Array.Copy(buff, nIdx, uid, 0, 16); nIdx += 16;
      int subTag = BitConverter.ToInt32(buff, nIdx); nIdx += sizeof(int);
      SetTag(new Guid(uid), subTag);
    }
  }
}
