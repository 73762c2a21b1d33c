using System;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data read from a structural element; the kind of element it was read from is
  /// <see cref="ObjectType"/>.
  /// </summary>
  internal abstract class ObjectData : IDisposable
  {
    internal enum StructuralObjectType
    {
      Beam,
      Column,
      Planar,
      IsolatedFooting,
      ContinuousFooting
    }

    protected ObjectData(StructuralObjectType objectType)
    {
      ObjectType = objectType;
    }

    public StructuralObjectType ObjectType { get; }

    public virtual void Dispose()
    {
    }

    /// <summary>The element's material (its steel material name).</summary>
    public string Material { get; set; }
  }
}
