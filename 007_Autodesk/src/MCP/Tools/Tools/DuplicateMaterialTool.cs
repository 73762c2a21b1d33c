/*
 * Copies an existing material under a new name and sets its colour and transparency, all in one
 * transaction. DuplicateMaterial stores the arguments in fields, turning null names into empty
 * strings, and Execute reads them. Execute finds the source material by name, ignoring case,
 * duplicates it, and then applies the colour and transparency to the copy. Any exception,
 * including a source that is not found, rolls back the transaction, so no copy is left.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
  [McpServerToolType]
  public class DuplicateMaterialTool : ToolBase
  {
    string m_sourceName;
    string m_newName;
    int m_r;
    int m_g;
    int m_b;
    int m_transparency;
    public override string ToolName => "duplicate_material";

    [McpServerTool(Name = "duplicate_material"), Description("Duplicate an existing material with customized color and transparency properties.")]
    public Dictionary<string, object> DuplicateMaterial(
        [Description("Name of the existing material to duplicate")] string sourceMaterialName,
        [Description("Name for the new duplicated material")] string newMaterialName,
        [Description("Red color component (0-255)")] int colorRed,
        [Description("Green color component (0-255)")] int colorGreen,
        [Description("Blue color component (0-255)")] int colorBlue,
        [Description("Transparency percentage (0-100, 0=opaque, 100=transparent)")] int transparency = 0)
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
      var doc = uiApp.ActiveUIDocument.Document;
      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_DuplicateMaterial))
      {
        transaction.Start();

        try
        {
          var sourceMaterial = FindMaterialByName(doc, m_sourceName);
          if (sourceMaterial == null)
          {
            // An empty or null source name ends up here, e.g. "Source material '' not found".
            throw new Exception("Source material '" + m_sourceName + "' not found");
          }

          var duplicatedMaterial = sourceMaterial.Duplicate(m_newName);
          if (duplicatedMaterial == null)
          {
            throw new Exception("Failed to duplicate material");
          }

          // The casts to byte are unchecked and keep only the low eight bits: 300 becomes 44 and
          // -1 becomes 255. Values from 0 to 255 pass through unchanged.
          duplicatedMaterial.Color = new Color((byte)m_r, (byte)m_g, (byte)m_b);
          // Transparency is passed through as given, with no clamping.
          duplicatedMaterial.Transparency = m_transparency;

          transaction.Commit();
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to duplicate material: " + ex.Message);
        }
      }

      return new Dictionary<string, object>
      {
        { "status", "Success" }
      };
    }

    /// <summary>
    /// Returns the first material whose name matches with case ignored, or null if none matches.
    /// </summary>
    private Material FindMaterialByName(Document doc, string name)
    {
      var collector = new FilteredElementCollector(doc).OfClass(typeof(Material));
      foreach (var element in collector)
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
