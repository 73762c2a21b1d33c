// Stand-in for the CAD host's native core compiled into part 138: the marshalling module that makes the native objects
// behind the public data classes an add-in constructs.
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Electrical;
using Autodesk.Revit.UI;

internal static class OSPMarshallingModule
{
    internal static ExternalDataManagerCommandProxy CreateExternalDataManagerCommand(ExternalDataManagerCommandId id) => new ExternalDataManagerCommandProxy { Id = id };

    internal static ExternalDataManagerCommandProxy CreateExternalDataManagerCommand(ExternalDataManagerCommand other) =>
        new ExternalDataManagerCommandProxy { Id = other.Id, Name = other.Name, Executable = other.Executable, SupportMultiItems = other.SupportMultiItems };

    internal static ExternalDataManagerDataItemProxy CreateExternalDataManagerDataItem(ExternalDataManagerDataItemId id) => new ExternalDataManagerDataItemProxy { ItemId = id };

    internal static ExternalDataManagerDataItemProxy CreateExternalDataManagerDataItem(ExternalDataManagerDataItem other) =>
        (ExternalDataManagerDataItemProxy)other.getProxy().Copy();

    internal static ExternalDataManagerDataItemIdProxy CreateExternalDataManagerDataItemId(long id) => new ExternalDataManagerDataItemIdProxy { Id = id };

    internal static ExternalDataManagerDataItemIdProxy CreateExternalDataManagerDataItemId(ExternalDataManagerDataItemId other) => new ExternalDataManagerDataItemIdProxy { Id = other.Id };

    internal static ExternalDataManagerToolProxy CreateExternalDataManagerTool(ExternalDataManagerCommandId commandId) => new ExternalDataManagerToolProxy { CommandId = commandId };

    internal static ExternalDataManagerToolProxy CreateExternalDataManagerTool(ExternalDataManagerTool other) =>
        new ExternalDataManagerToolProxy { CommandId = other.CommandId, ChildCommandIds = other.GetChildCommandIds() };

    internal static ElectricalAnalyticalLoadCombinationUIDataProxy CreateElectricalAnalyticalLoadCombinationUIData() => new ElectricalAnalyticalLoadCombinationUIDataProxy();
}
