// Stand-in for the CAD host's data-model API: EnergyAnalysisOpening, an opening (window, door, skylight) of an energy model surface.
namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisOpening : Element
    {
        public string OpeningName { get; set; } = "";

        public gbXMLOpeningType Type { get; set; }

        public EnergyAnalysisOpeningType OpeningType { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public string CADObjectUniqueId { get; set; } = "";

        public LinkElementId OriginatingElementId { get; set; } = new LinkElementId(ElementId.InvalidElementId);

        public string OriginatingElementName { get; set; } = "";

        internal ElementId SurfaceId { get; set; } = ElementId.InvalidElementId;

        internal ElementId ConstructionId { get; set; } = ElementId.InvalidElementId;

        public Polyloop Polyloop { get; set; } = new Polyloop(new XYZ[0]);

        public Polyloop GetPolyloop() => Polyloop;

        public System.Collections.Generic.IList<Polyloop> GetPolyloops() => new System.Collections.Generic.List<Polyloop> { Polyloop };

        public EnergyAnalysisSurface GetAnalyticalSurface() => Document.GetElement(SurfaceId) as EnergyAnalysisSurface;

        public EnergyAnalysisConstruction GetConstruction() => Document.GetElement(ConstructionId) as EnergyAnalysisConstruction;

        public EnergyAnalysisWindowType WindowType { get; set; }

        public EnergyAnalysisWindowType GetWindowType() => WindowType;
    }
}
