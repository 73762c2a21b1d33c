namespace Autodesk.Revit.Issues.Management.ModelProvision;

/// <summary>
/// Loads properties through the sync client.
/// </summary>
public interface IDesktopConnectorPropsLoader:IPropsLoader
{
    /// <summary>
    /// Returns serialised model props.
    /// </summary>
    IssueModelProps LoadProps(ModelPropsLoadInfo loadInfo);
}
