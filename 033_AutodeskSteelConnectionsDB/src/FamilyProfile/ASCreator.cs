using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Makes the steel object of an element's profile data in the current steel model: a straight beam (or column) along
  /// the element, its section's up direction the data's normal.
  /// </summary>
  internal static class ASCreator
  {
    internal static ObjectId Create(Document doc, ObjectData data)
    {
      if (!(data is BeamData beam) || beam.StartPoint == null || beam.EndPoint == null)
        return ObjectId.kNull;
      var asBeam = new StraightBeam(beam.SectionClass + "#@§@#" + beam.SectionSize, beam.StartPoint, beam.EndPoint, beam.Normal)
      {
        Role = beam.IsColumn ? "Column" : "Beam",
        Material = beam.Material ?? ""
      };
      return asBeam.WriteToDb();
    }
  }
}
