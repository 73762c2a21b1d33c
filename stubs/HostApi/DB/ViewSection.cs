// Stand-in for the CAD host's data-model API: ViewSection.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public ViewSection() => AddParameter(new Parameter("Phase", ElementId.InvalidElementId, BuiltInParameter.VIEW_PHASE));

        /// <summary>Makes a section of the family type whose crop box is the box; needs an open transaction.</summary>
        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.Section)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a section view type.", "viewFamilyTypeId");
            var section = new ViewSection { ViewType = ViewType.Section, TypeId = viewFamilyTypeId };
            section.CropBox = sectionBox;
            document.CreateElement(section);
            section.Name = "Section " + section.Id.Value;
            return section;
        }
    }
}
