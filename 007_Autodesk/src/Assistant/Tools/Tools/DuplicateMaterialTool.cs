/*
 * Creates a copy of a named material under a new name and gives the copy an RGB colour and a
 * transparency. The tool method copies its arguments into fields, and Execute reads them. Execute
 * finds the source by name, duplicates it and sets the copy's appearance inside one transaction,
 * which is rolled back if any step throws. Errors, including a missing source, are returned
 * through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools
{
    [McpServerToolType]
    public class DuplicateMaterialTool : ToolBase
    {
        string m_sourceName = string.Empty;
        string m_newName = string.Empty;
        /// <summary>
        /// Colour channels are stored as ints and narrowed to bytes only when the Color is built.
        /// </summary>
        int m_r;
        int m_g;
        int m_b;
        int m_transparency;

        public override string ToolName => "duplicateMaterial";

        [McpServerTool(Name = "duplicateMaterial")]
        [Description("Duplicate an existing material with customized color and transparency properties.")]
        public Dictionary<string, object> DuplicateMaterial(
            [Description("Name of the existing material to duplicate")]
            string sourceMaterialName,
            [Description("Name for the new duplicated material")]
            string newMaterialName,
            [Description("Red color component (0-255)")]
            int colorRed,
            [Description("Green color component (0-255)")]
            int colorGreen,
            [Description("Blue color component (0-255)")]
            int colorBlue,
            [Description("Transparency percentage (0-100, 0=opaque, 100=transparent)")]
            int transparency = 0)
        {
            m_sourceName = sourceMaterialName ?? string.Empty;
            m_newName = newMaterialName ?? string.Empty;
            m_r = colorRed;
            m_g = colorGreen;
            m_b = colorBlue;
            m_transparency = transparency;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                using (Transaction transaction = new Transaction(doc, "Duplicate Material"))
                {
                    transaction.Start();

                    try
                    {
                        // The lookup runs inside the transaction, so a missing source throws into
                        // the inner catch and is reported as "An error occurred: Failed to
                        // duplicate material: Source material 'X' not found".
                        Material? source = FindMaterialByName(doc, m_sourceName);
                        if (source == null)
                        {
                            throw new Exception($"Source material '{m_sourceName}' not found");
                        }

                        Material newMaterial = source.Duplicate(m_newName);
                        if (newMaterial == null)
                        {
                            throw new Exception("Failed to duplicate material");
                        }

                        // In C#'s default unchecked context each byte cast keeps only the low
                        // eight bits, so 255 stays 255, but 256 becomes 0 and 300 becomes 44.
                        newMaterial.Color = new Color((byte)m_r, (byte)m_g, (byte)m_b);
                        // Transparency is passed through unchanged, with no range check made here.
                        newMaterial.Transparency = m_transparency;

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.RollBack();
                        throw new Exception($"Failed to duplicate material: {ex.Message}");
                    }
                }

                return new Dictionary<string, object>
                {
                    { "status", "Success" }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// Scans every material and returns the first whose name matches ignoring case, so
        /// "Concrete" finds "CONCRETE". Returns null when nothing matches.
        /// </summary>
        private Material? FindMaterialByName(Document doc, string name)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Material));
            foreach (Element element in collector)
            {
                if (element is Material mat && string.Equals(mat.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return mat;
                }
            }
            return null;
        }
    }
}
