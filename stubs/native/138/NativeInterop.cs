// Stand-in for the CAD host's native core compiled into part 138: the interop calls the UI classes make into it. Native
// addresses here are handles to the proxies (UIProxy.getNativeObject). What the user at the screen picks is the queue of
// the document's picks (UIDocumentProxy.Picks), which the add-in's selection filter sees one by one; with no pick
// queued, the pick ends as the user cancelling it. Points and boxes have no queue: picking them always ends so.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Selection;
using Autodesk.Revit.UI.Selection;

internal static class NativeInterop
{
    internal static RevitCommandIdProxy CreateRevitCommandIdProxy(string name, uint id) => new RevitCommandIdProxy(name, id);

    internal static ContextMenuManagerProxy CreateContextMenuManagerProxy() => new ContextMenuManagerProxy();

    internal static unsafe void ReleaseProxyLink(ProxyLink* link) => Module1.pyv(link);

    internal static unsafe SelectionProxy GetModScope(ModScope* scope) => UIProxy.FromNative<SelectionProxy>(scope);

    internal static void checkValidity(SelectionProxy scope, string functionName)
    {
        if (scope == null || !scope.IsValidObject)
            throw new InvalidOperationException(new FunctionId(), functionName + ": the selection is not valid anymore.");
    }

    internal static IList<Reference> PickReferences(SelectionProxy scope, ObjectType objectType, bool multiple, ISelectionFilter filter, string statusPrompt, IList<Reference> preselected) =>
        Pick(scope, multiple, element => filter == null || filter.AllowElement(element)
            // A pick of a face, edge or point that passes as an element is then offered as a reference, at the point
            // picked; a pick of whole elements asks the element filter only.
            && (objectType == ObjectType.Element || filter.AllowReference(new Reference(element), PickedPoint(element))))
        .Select(element => new Reference(element)).ToList();

    internal static IList<Element> PickElementsByRectangle(SelectionProxy scope, ISelectionFilter filter, string statusPrompt) =>
        Pick(scope, true, element => filter == null || filter.AllowElement(element));

    /// <summary>
    /// Takes the queued picks from the front: the first one <paramref name="allow"/> lets through, or each one it lets
    /// through when <paramref name="multiple"/>, up to an invalid id (Finish); the others the filter turns down. An empty
    /// queue is a cancel, and so is a single pick that nothing in the queue passes.
    /// </summary>
    private static List<Element> Pick(SelectionProxy scope, bool multiple, System.Func<Element, bool> allow)
    {
        List<ElementId> queue = scope.Document.Picks;
        if (queue.Count == 0) throw Canceled();
        var picked = new List<Element>();
        while (queue.Count > 0 && (multiple || picked.Count == 0))
        {
            // An invalid id is the user finishing a multiple pick: what follows goes to the next prompt.
            if (multiple && queue[0] == ElementId.InvalidElementId) { queue.RemoveAt(0); break; }
            Element element = scope.Document.Document.GetElement(queue[0]);
            queue.RemoveAt(0);
            if (element != null && allow(element)) picked.Add(element);
        }
        if (picked.Count == 0 && !multiple) throw Canceled();
        return picked;
    }

    /// <summary>Where an element is clicked: its location point, or the middle of its location curve.</summary>
    private static XYZ PickedPoint(Element element) => element.Location switch
    {
        LocationPoint point => point.Point,
        LocationCurve curve => curve.Curve.GetEndPoint(0).Add(curve.Curve.GetEndPoint(1)).Divide(2),
        _ => null
    };

    internal static XYZ PickPoint(SelectionProxy scope, ObjectSnapTypes snapSettings, string statusPrompt) => throw Canceled();

    internal static PickedBoxProxy PickBox(SelectionProxy scope, PickBoxStyle style, string statusPrompt) => throw Canceled();

    private static OperationCanceledException Canceled() => new OperationCanceledException(new FunctionId(), "The user aborted the pick operation.");
}
