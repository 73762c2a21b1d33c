/*
 * Moves a list of Revit elements by one shared translation vector inside a single transaction.
 * MoveElements checks the arguments and stores them in fields before calling ProcessRequest.
 * Execute receives only the UIApplication, so it reads those fields. Ids with no element are
 * skipped, but any exception during a move rolls back every move made so far.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.ElementOperations
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class MoveElementsTool : ToolBase
    {
        public override string ToolName => "move_elements";
        private long[] m_elementIds;
        private double[] m_translationVector;

        [McpServerTool(Name = "move_elements", Title = "Move Elements", ReadOnly = false)]
        [Description("Moves elements by a 3-dimensional translation vector from one location to another. " +
            "Note: Moving elements may result in errors and/or warnings in the model, and the user has to manage them. " +
            "Example of a simple prompt to call the tool: " +
            "Move elements with Ids 121, 122 and 123 by vector (14, 1.7, 0).")]
        public Dictionary<string, object> MoveElements(
            [Description("Ids of the elements to be moved by the vector.")]
            long[] elementIds,
            [Description("3-dimensional translation vector to move the elements by.")]
            double[] translationVector)
        {
            if (elementIds.Length == 0)
            {
                throw new McpException("No elements to move.");
            }
            // Exactly three values are required because Execute reads indices 0 to 2 without
            // checking again.
            if (translationVector == null || translationVector.Length != 3)
            {
                throw new McpException("Translation vector must be 3 dimensional.");
            }
            m_elementIds = elementIds;
            m_translationVector = translationVector;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document has been found.");
            }
            Document doc = uiApp.ActiveUIDocument.Document;
            // The values go into XYZ unchanged, so they are taken in Revit internal length units;
            // the same vector is used for every element.
            XYZ translation = new XYZ(m_translationVector[0], m_translationVector[1], m_translationVector[2]);
            using (Transaction tx = new Transaction(doc, Properties.Resources.Transaction_MoveElements))
            {
                tx.Start();

                try
                {
                    int movedCount = 0;
                    foreach (long id in m_elementIds)
                    {
                        Element element = doc.GetElement(new ElementId(id));
                        // Missing ids are skipped without an error but still count in the total;
                        // for example, 3 ids with one missing give "Moved 2 of 3 element(s).".
                        if (element != null)
                        {
                            ElementTransformUtils.MoveElement(doc, element.Id, translation);
                            movedCount++;
                        }
                    }

                    tx.Commit();

                    return new Dictionary<string, object>
                    {
                        { "outcome", $"Moved {movedCount} of {m_elementIds.Length} element(s)." }
                    };
                }
                catch
                {
                    // Any failure, whether from a move or from Commit, undoes all moves in this
                    // request and replaces the exception with a generic message.
                    tx.RollBack();
                    throw new McpException("Failed to move elements.");
                }
            }
        }
    }
}
