/*
 * Serializable holder for the Forge base URI and issues URI fragment.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge;

[Serializable]
public class ApiOptions : IApiOptions
{
    public string ForgeApiUri { get; set; }

    public string IssuesApiUriFragment { get; set; }
}
