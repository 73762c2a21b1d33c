// Stand-in for the CAD host's steel API: helpers on structural connections.
namespace Autodesk.Revit.DB.Steel
{
    public static class SteelConnectionUtil
    {
        /// <summary>True while the host's idle processing is blocked for the document (a modal operation runs); never here.</summary>
        public static bool IsIdleBlocked(Document doc) => false;

        /// <summary>References to the connection's input members (its connected elements).</summary>
        public static System.Collections.Generic.IList<Reference> GetInputMemberInfos(Structure.StructuralConnectionHandler handler) =>
            System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(handler.GetConnectedElementIds(), id => handler.Document.GetElement(id)), e => e != null), e => new Reference(e)));
    }
}
