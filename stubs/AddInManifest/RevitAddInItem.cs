// Stand-in for the add-in manifest library: RevitAddInItem, what every add-in entry of a manifest names.
using System;
using System.IO;

namespace Autodesk.RevitAddIns;

public abstract class RevitAddInItem
{
    protected RevitAddInItem(string assembly, Guid addInId, string fullClassName, string vendorId)
    {
        Assembly = assembly;
        AddInId = addInId;
        FullClassName = fullClassName;
        VendorId = vendorId;
    }

    /// <summary>The assembly path as the manifest gives it (absolute, or relative to the manifest's folder).</summary>
    public string Assembly { get; set; }

    public Guid AddInId { get; set; }

    public string FullClassName { get; set; }

    public string VendorId { get; set; }

    public string VendorDescription { get; set; }

    public bool AllowLoadIntoExistingSession { get; set; } = true;

    /// <summary>The manifest this entry was read from, or null for an entry built in code.</summary>
    public string ManifestPath { get; internal set; }

    /// <summary>The assembly path made absolute against the manifest's folder.</summary>
    public string AssemblyFullPath =>
        Assembly == null || Path.IsPathRooted(Assembly) || ManifestPath == null
            ? Assembly
            : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ManifestPath) ?? "", Assembly));

    /// <summary>The "Type" attribute of the entry's AddIn element.</summary>
    internal abstract string TypeName { get; }
}
