// Stand-in for the CAD host's native core compiled into part 138: the interop calls the UI classes make into it. Native
// addresses here are handles to the proxies (UIProxy.getNativeObject); picking needs a user at the screen, and with none
// every pick ends as the user cancelling it.
using System.Collections.Generic;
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

    internal static IList<Reference> PickReferences(SelectionProxy scope, ObjectType objectType, bool multiple, ISelectionFilter filter, string statusPrompt, IList<Reference> preselected) => throw Canceled();

    internal static IList<Element> PickElementsByRectangle(SelectionProxy scope, ISelectionFilter filter, string statusPrompt) => throw Canceled();

    internal static XYZ PickPoint(SelectionProxy scope, ObjectSnapTypes snapSettings, string statusPrompt) => throw Canceled();

    internal static PickedBoxProxy PickBox(SelectionProxy scope, PickBoxStyle style, string statusPrompt) => throw Canceled();

    private static OperationCanceledException Canceled() => new OperationCanceledException(new FunctionId(), "The user aborted the pick operation.");
}
