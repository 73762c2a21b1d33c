// Stand-in for the CAD host's native core compiled into part 138: the marshalling module that makes the native objects
// behind the public data classes an add-in constructs.
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Electrical;
using Autodesk.Revit.UI;

internal static class OSPMarshallingModule
{
    internal static ExternalDataManagerCommandProxy CreateExternalDataManagerCommand(ExternalDataManagerCommandId id) => new ExternalDataManagerCommandProxy();

    internal static ExternalDataManagerCommandProxy CreateExternalDataManagerCommand(ExternalDataManagerCommand other) => new ExternalDataManagerCommandProxy();

    internal static ExternalDataManagerDataItemProxy CreateExternalDataManagerDataItem(ExternalDataManagerDataItemId id) => new ExternalDataManagerDataItemProxy();

    internal static ExternalDataManagerDataItemProxy CreateExternalDataManagerDataItem(ExternalDataManagerDataItem other) => new ExternalDataManagerDataItemProxy();

    internal static ExternalDataManagerDataItemIdProxy CreateExternalDataManagerDataItemId(long id) => new ExternalDataManagerDataItemIdProxy();

    internal static ExternalDataManagerDataItemIdProxy CreateExternalDataManagerDataItemId(ExternalDataManagerDataItemId other) => new ExternalDataManagerDataItemIdProxy();

    internal static ExternalDataManagerToolProxy CreateExternalDataManagerTool(ExternalDataManagerCommandId commandId) => new ExternalDataManagerToolProxy();

    internal static ExternalDataManagerToolProxy CreateExternalDataManagerTool(ExternalDataManagerTool other) => new ExternalDataManagerToolProxy();

    internal static ElectricalAnalyticalLoadCombinationUIDataProxy CreateElectricalAnalyticalLoadCombinationUIData() => new ElectricalAnalyticalLoadCombinationUIDataProxy();
}
