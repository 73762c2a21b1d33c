// Stand-in for the CAD host's data-model API: DuctInsulation, insulation of a given thickness around a duct or fitting.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctInsulation : Element
    {
        public ElementId HostElementId { get; private set; } = ElementId.InvalidElementId;

        public double Thickness { get; private set; }

        /// <summary>Insulates the duct or fitting; needs an open transaction.</summary>
        public static DuctInsulation Create(Document document, ElementId ductOrFittingId, ElementId insulationTypeId, double thickness)
        {
            if (document.GetElement(ductOrFittingId) == null || thickness <= 0)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element does not exist or the thickness is not positive.", "thickness");
            return document.CreateElement(new DuctInsulation { HostElementId = ductOrFittingId, Thickness = thickness, TypeId = insulationTypeId });
        }
    }
}
