// Stand-in for the CAD host's data-model API: HVACLoadSpaceType, a space type and its gbXML space type.
namespace Autodesk.Revit.DB.Mechanical
{
    public class HVACLoadSpaceType : HVACLoadType
    {
        public Analysis.gbXMLSpaceType ESpaceType { get; set; }
    }
}
