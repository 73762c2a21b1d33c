// Stand-in for the add-in manifest library: AddInManifestUtility, reads and writes .addin manifest files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.RevitAddIns;

public static class AddInManifestUtility
{
    private const string RootElement = "RevitAddIns";
    private const string AddInElement = "AddIn";

    /// <summary>
    /// Reads the manifest at <paramref name="path"/>. An entry that lacks its assembly, class or
    /// (for applications) name is left out and recorded in <see cref="RevitAddInManifest.Warnings"/>,
    /// as is an id used twice or an unknown entry type.
    /// </summary>
    public static RevitAddInManifest GetRevitAddInManifest(string path)
    {
        if (!File.Exists(path))
            throw new FileNotFoundException("The add-in manifest file does not exist.", path);
        string fullPath = Path.GetFullPath(path);
        XElement root = XDocument.Load(fullPath).Root;
        if (root == null || root.Name.LocalName != RootElement)
            throw new FormatException($"\"{path}\" is not an add-in manifest: its root element is not <{RootElement}>.");

        var manifest = new RevitAddInManifest { FullName = fullPath };
        var ids = new HashSet<Guid>();
        foreach (XElement addIn in root.Elements().Where(e => e.Name.LocalName == AddInElement))
        {
            RevitAddInItem item = ReadItem(addIn, manifest.Warnings);
            if (item == null)
                continue;
            if (!ids.Add(item.AddInId))
            {
                manifest.Warnings.Add(new ManifestWarning(WarningType.WT_DuplicateId, $"The id {item.AddInId} of {item.FullClassName} is used by another add-in in this manifest."));
                continue;
            }
            item.ManifestPath = fullPath;
            switch (item)
            {
                case RevitAddInApplication application: manifest.AddInApplications.Add(application); break;
                case RevitAddInDBApplication dbApplication: manifest.AddInDBApplications.Add(dbApplication); break;
                case RevitAddInCommand command: manifest.AddInCommands.Add(command); break;
            }
        }
        return manifest;
    }

    /// <summary>Reads every *.addin file of <paramref name="folder"/>, in name order.</summary>
    public static IList<RevitAddInManifest> GetRevitAddInManifests(string folder) =>
        Directory.Exists(folder)
            ? Directory.GetFiles(folder, "*.addin").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).Select(GetRevitAddInManifest).ToList()
            : new List<RevitAddInManifest>();

    internal static void Write(RevitAddInManifest manifest, string path)
    {
        var root = new XElement(RootElement, manifest.Items.Select(WriteItem));
        new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(path);
    }

    private static RevitAddInItem ReadItem(XElement addIn, List<ManifestWarning> warnings)
    {
        string type = (string)addIn.Attribute("Type");
        string Field(string name) => addIn.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value.Trim();

        string assembly = Field("Assembly");
        string className = Field("FullClassName");
        string idText = Field("AddInId") ?? Field("ClientId");
        string name = Field("Name");
        string what = $"the {type ?? "untyped"} entry {name ?? Field("Text") ?? className ?? "(unnamed)"}";
        if (string.IsNullOrEmpty(assembly))
            return Warn(warnings, WarningType.WT_MissingAssemblyName, $"No <Assembly> in {what}.");
        if (string.IsNullOrEmpty(className))
            return Warn(warnings, WarningType.WT_MissingClassName, $"No <FullClassName> in {what}.");
        if (!Guid.TryParse(idText, out Guid id))
            return Warn(warnings, WarningType.WT_UnknownWarning, $"No valid <AddInId> in {what}.");

        RevitAddInItem item;
        switch (type)
        {
            case "Application":
            case "DBApplication":
                if (string.IsNullOrEmpty(name))
                    return Warn(warnings, WarningType.WT_UnknownWarning, $"No <Name> in {what}.");
                item = type == "Application"
                    ? new RevitAddInApplication(name, assembly, id, className, Field("VendorId"))
                    : new RevitAddInDBApplication(name, assembly, id, className, Field("VendorId"));
                break;
            case "Command":
                item = new RevitAddInCommand(assembly, id, className, Field("VendorId"))
                {
                    Text = Field("Text"),
                    Description = Field("Description"),
                    LongDescription = Field("LongDescription"),
                    AvailabilityClassName = Field("AvailabilityClassName"),
                    LargeImage = Field("LargeImage"),
                    SmallImage = Field("SmallImage"),
                    TooltipImage = Field("TooltipImage"),
                    VisibilityMode = Field("VisibilityMode"),
                    Discipline = Field("Discipline"),
                    LanguageType = Field("LanguageType"),
                };
                break;
            default:
                return Warn(warnings, WarningType.WT_UnknownWarning, $"Unknown add-in type \"{type}\" of {what}.");
        }
        item.VendorDescription = Field("VendorDescription");
        if (bool.TryParse(Field("AllowLoadIntoExistingSession"), out bool allow))
            item.AllowLoadIntoExistingSession = allow;
        return item;
    }

    private static RevitAddInItem Warn(List<ManifestWarning> warnings, WarningType type, string message)
    {
        warnings.Add(new ManifestWarning(type, message));
        return null;
    }

    private static XElement WriteItem(RevitAddInItem item)
    {
        var element = new XElement(AddInElement, new XAttribute("Type", item.TypeName));
        void Add(string name, object value)
        {
            if (value != null)
                element.Add(new XElement(name, value));
        }

        Add("Name", (item as RevitAddInApplication)?.Name ?? (item as RevitAddInDBApplication)?.Name);
        if (item is RevitAddInCommand command)
        {
            Add("Text", command.Text);
            Add("Description", command.Description);
            Add("LongDescription", command.LongDescription);
            Add("AvailabilityClassName", command.AvailabilityClassName);
            Add("LargeImage", command.LargeImage);
            Add("SmallImage", command.SmallImage);
            Add("TooltipImage", command.TooltipImage);
            Add("VisibilityMode", command.VisibilityMode);
            Add("Discipline", command.Discipline);
            Add("LanguageType", command.LanguageType);
        }
        Add("Assembly", item.Assembly);
        Add("AddInId", item.AddInId.ToString());
        Add("FullClassName", item.FullClassName);
        Add("VendorId", item.VendorId);
        Add("VendorDescription", item.VendorDescription);
        if (!item.AllowLoadIntoExistingSession)
            Add("AllowLoadIntoExistingSession", "false");
        return element;
    }
}
