/*
 * Fixed values for the add-in: the vendor id, the temporary graphics server's GUID, name and
 * description, push button names, the issues pane and SSO observer GUIDs, HID identifiers and file
 * names. Every member is static readonly, so each value is set once when the class initialises.
 */
namespace Autodesk.Revit.Issues.Management;

public static class Constants
{
    public static readonly string RiaVendorId = "ADSK";
    public static readonly Guid RiaTemporaryGraphicsServerGuid = new("70cd437f-c0eb-4274-8b6a-2269ae2d54bf");
    public static readonly string RiaTemporaryGraphicsServerName = "RIA Temporary Graphics Server";
    public static readonly string RiaTemporaryGraphicsServerDescription = "RIA temporary graphics";
    public static readonly string IssuesPushButtonDataName = "Issues";
    public static readonly string LaunchAssociatedModelsPushButtonDataName = "RIA: Launch Associated Models";
    public static readonly string ReloadPushButtonDataName = "RIA: Reload";
    public static readonly Guid IssuesPaneGuid = new("c4dd84ec-7ca3-4376-8d0d-a2d7ab51839d");
    public static readonly Guid SsoObserverGuid = new("4a591d9d-4241-4dd7-b736-4a871a3ca943");
    /// <summary>
    /// about:blank is the standard URI for an empty browser page.
    /// </summary>
    public static readonly string BlankUri = "about:blank";
    public static readonly string CustomViewHID = "HID_ISSUES_ADDIN_VIEW";
    public static readonly string IssueAddinHID = "HID_ISSUE_ADDIN_REVIT";
    public static readonly string IssuesGlobalFileName = "Issues_Global";
    public static readonly string IssuesFileName = "Issues_File";
    public static readonly string OverviewProjectFileName = "Overview_Project";
}
