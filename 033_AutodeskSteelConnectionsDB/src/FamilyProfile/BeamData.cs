/*
 * Holds a beam's or column's profile and axis for building its steel member.
 */
namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a beam: its section class and size.
  /// </summary>
  internal class BeamData : ObjectData
  {
    public BeamData() : base(StructuralObjectType.Beam)
    {
    }

    /// <summary>
    /// Lets ColumnData pass the Column kind.
    /// </summary>
    protected BeamData(StructuralObjectType objectType) : base(objectType)
    {
    }

    public string SectionClass { get; set; }

    public string SectionSize { get; set; }

    public string ProfTypeInternalName { get; set; }
    public Autodesk.AdvanceSteel.Profiles.ProfileType ProfType { get; set; }
    public bool IsMirrored { get; set; }
    /// <summary>
    /// The section's up direction. RevitBeamProfileData turns it by the cross-section angle about
    /// the member's axis.
    /// </summary>
    public Autodesk.AdvanceSteel.Geometry.Vector3d Normal { get; set; }
    public int RefAxis { get; set; }
    /// <summary>
    /// In millimetres. ASCreator makes no member when either end is null.
    /// </summary>
    public Autodesk.AdvanceSteel.Geometry.Point3d StartPoint { get; set; }
    public Autodesk.AdvanceSteel.Geometry.Point3d EndPoint { get; set; }
    public double OffsetOnY { get; set; }
    public double OffsetOnZ { get; set; }
    /// <summary>
    /// ASCreator gives such members the Column role.
    /// </summary>
    public bool IsColumn { get; set; }
    public string FullSectionName { get; set; }
    public double StartProvisionedExtension { get; set; }
    public double EndProvisionedExtension { get; set; }
    public double StartCutBack { get; set; }
    public double EndCutBack { get; set; }
  }
}
