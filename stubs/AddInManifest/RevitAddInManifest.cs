// Stand-in for the add-in manifest library: RevitAddInManifest, the add-ins one .addin file declares.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.RevitAddIns;

public class RevitAddInManifest
{
    public List<RevitAddInApplication> AddInApplications { get; } = new List<RevitAddInApplication>();

    public List<RevitAddInDBApplication> AddInDBApplications { get; } = new List<RevitAddInDBApplication>();

    public List<RevitAddInCommand> AddInCommands { get; } = new List<RevitAddInCommand>();

    /// <summary>Problems found while reading: entries missing a field, duplicate ids, unknown entry types.</summary>
    public List<ManifestWarning> Warnings { get; } = new List<ManifestWarning>();

    /// <summary>The file this manifest was read from or last saved to.</summary>
    public string FullName { get; internal set; }

    /// <summary>Every entry in file order: applications, DB applications, then commands.</summary>
    public IEnumerable<RevitAddInItem> Items =>
        AddInApplications.Cast<RevitAddInItem>().Concat(AddInDBApplications).Concat(AddInCommands);

    /// <summary>Writes the manifest to <paramref name="path"/> and remembers it as <see cref="FullName"/>.</summary>
    public void SaveAs(string path)
    {
        AddInManifestUtility.Write(this, path);
        FullName = path;
    }

    /// <summary>Writes the manifest back to the file it came from.</summary>
    public void Save() => SaveAs(FullName);
}
