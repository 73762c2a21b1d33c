// Stand-in for the IFC exporter library: PlacementSetter, the local placement of an exported element and the level it goes on.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Toolkit
{
    public class PlacementSetter : IDisposable
    {
        private PlacementSetter(Element element, Transform transform)
        {
            LevelId = element?.LevelId ?? ElementId.InvalidElementId;
            Transform = transform ?? Transform.Identity;
        }

        public static PlacementSetter Create(ExporterIFC exporterIFC, Element element) => new PlacementSetter(element, null);

        public static PlacementSetter Create(ExporterIFC exporterIFC, Element element, Transform familyTrf, Transform orientationTrf) =>
            new PlacementSetter(element, orientationTrf ?? familyTrf);

        public ElementId LevelId { get; }

        public Transform Transform { get; }

        public void Dispose()
        {
        }
    }
}
