// Stand-in for the family builder's interface library: RevitTemplateManager, finds the host's family and project templates for a language and unit system.
using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;

public class RevitTemplateManager
{
    private readonly LanguageType m_language;
    private readonly DisplayUnit m_units;

    public RevitTemplateManager(Application application, LanguageType language, DisplayUnit units)
    {
        m_language = language;
        m_units = units;
    }

    /// <summary>Where the templates are installed: a folder per language.</summary>
    public static string TemplateFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Templates");

    private string UnitPrefix => m_units == DisplayUnit.Metric ? "Metric" : "Imperial";

    private string Find(string fileName)
    {
        string path = Path.Combine(TemplateFolder, m_language.ToString(), fileName);
        return File.Exists(path) ? path : null;
    }

    /// <summary>The template's path, or null when it is not installed.</summary>
    public string GetRevitFamilyTemplate(RevitFamilyTemplateType type) =>
        Find(UnitPrefix + " " + System.Text.RegularExpressions.Regex.Replace(type.ToString(), "(?<!^)([A-Z])", " $1") + ".rft");

    public string GetRevitProjectTemplate() => Find(UnitPrefix + " Template.rte");
}
