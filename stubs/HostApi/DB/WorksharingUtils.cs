// Stand-in for the CAD host's data-model API: element ownership in a workshared model (one user here: a workshared model's elements are the user's).
namespace Autodesk.Revit.DB
{
    public static class WorksharingUtils
    {
        public static CheckoutStatus GetCheckoutStatus(Document document, ElementId elementId) =>
            document.IsWorkshared ? CheckoutStatus.OwnedByCurrentUser : CheckoutStatus.NotOwned;
    }
}
