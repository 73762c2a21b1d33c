/*
 * Clears the Mark parameter on a list of elements given by Id, all in one transaction.
 * DeleteMEPMarkValues stores the Ids, with null becoming an empty array, and Execute goes through
 * them. An Id that is unknown, or an element without a writable Mark, is skipped without an error.
 * The result is "Success" however many marks were cleared.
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
  public class DeleteMEPMarkValuesTool : ToolBase
  {
    long[] m_elementIds;
    public override string ToolName => "delete_mep_mark_values";

    [McpServerTool(Name = "delete_mep_mark_values"), Description("Deletes mark values from specific MEP elements by their Ids.")]
    public Dictionary<string, object> DeleteMEPMarkValues(
        [Description("Array of element Ids to clear marks from")] long[] elementIds)
    {
      m_elementIds = elementIds ?? Array.Empty<long>();
      return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
      var doc = uiApp.ActiveUIDocument.Document;
      using (var transaction = new Transaction(doc, Properties.Resources.Transaction_DeleteMEPMarkValues))
      {
        transaction.Start();

        try
        {
          // The code does not check the category, so any element with a writable Mark is cleared,
          // MEP or not. An empty list commits a transaction that changes nothing.
          foreach (var idValue in m_elementIds)
          {
            var el = doc.GetElement(new ElementId(idValue));
            if (el != null)
            {
              var markParam = el.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
              if (markParam != null && !markParam.IsReadOnly)
              {
                // Mark holds a string, so an empty string empties the value.
                markParam.Set(string.Empty);
              }
            }
          }

          transaction.Commit();
        }
        catch (Exception ex)
        {
          transaction.RollBack();
          throw new McpException("Failed to delete MEP mark values: " + ex.Message);
        }
      }

      return new Dictionary<string, object>
      {
        { "status", "Success" }
      };
    }
  }
}
