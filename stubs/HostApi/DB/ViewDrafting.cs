// Stand-in for the CAD host's data-model API: ViewDrafting.
namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {
        /// <summary>
        /// Revit has no public constructor; its views come from Create.
        /// </summary>
        public ViewDrafting() => ViewType = ViewType.DraftingView;

        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.Drafting)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The type is not a drafting view type.", "viewFamilyTypeId");
            var view = new ViewDrafting { TypeId = viewFamilyTypeId };
            return document.CreateElement(view);
        }
    }
}
