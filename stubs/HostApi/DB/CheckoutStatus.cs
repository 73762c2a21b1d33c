// Stand-in for the CAD host's data-model API: who owns an element of a workshared model.
namespace Autodesk.Revit.DB
{
    public enum CheckoutStatus
    {
        OwnedByCurrentUser,
        OwnedByOtherUser,
        NotOwned
    }
}
