/*
 * Creates one electrical conduit in the active Revit document. CreateConduit stores its input in
 * m_info and calls ProcessRequest. Execute reads that field, opens a transaction, resolves the
 * type and level ids, creates the conduit between the two points, optionally sets its diameter and
 * commits. A failure inside the transaction rolls it back and is rethrown with a prefix, and the
 * outer catch turns every error into a HandleError result instead of an exception.
 */
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;
using UserInterfaceUtility.Framework;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Coordinates and diameter reach Revit unchanged, so they must already be in Revit internal
    /// units (feet).
    /// </summary>
    public class ConduitCreationInput
    {
        public long conduitTypeId { get; set; }
        public long levelId { get; set; }
        public double startX { get; set; }
        public double startY { get; set; }
        public double startZ { get; set; }
        public double endX { get; set; }
        public double endY { get; set; }
        public double endZ { get; set; }
        /// <summary>
        /// Only a value above zero is applied; zero or negative keeps the size the conduit gets on
        /// creation.
        /// </summary>
        public double diameter { get; set; }
    }

    [McpServerToolType()]
    public class CreateConduitTool : ToolBase
    {
        /// <summary>
        /// Holds only the latest request, and Execute depends on it having been set first.
        /// </summary>
        private ConduitCreationInput m_info;

        public override string ToolName => "createConduit";

        /// <summary>
        /// Create a conduit in the Revit document.
        /// </summary>
        [McpServerTool(Name = "createConduit"), Description("Creates an electrical conduit in the active Revit document using the provided parameters.")]
        public Dictionary<string, object> CreateConduit(
            [Description("Conduit creation parameters")]ConduitCreationInput info
            )
        {
            m_info = info;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                using (Transaction tx = new Transaction(doc, "Create Conduit"))
                {
                    tx.Start();
                    try
                    {
                        // The as casts give null both for an unknown id and for an id naming
                        // another kind of element, so the single check below rejects both.
                        ConduitType conduitType = doc.GetElement(new ElementId(m_info.conduitTypeId)) as ConduitType;
                        Level level = doc.GetElement(new ElementId(m_info.levelId)) as Level;
                        if (conduitType == null || level == null)
                        {
                            throw new Exception("Invalid type or level id");
                        }
                        XYZ start = new XYZ(m_info.startX, m_info.startY, m_info.startZ);
                        XYZ end = new XYZ(m_info.endX, m_info.endY, m_info.endZ);

                        // Argument order here is type, start, end, level, which differs from
                        // Duct.Create and Pipe.Create.
                        Conduit conduit = Conduit.Create(doc, conduitType.Id, start, end, level.Id);
                        if (conduit == null)
                        {
                            throw new Exception("Failed to create conduit");
                        }

                        if (m_info.diameter > 0)
                        {
                            Parameter diamParam = conduit.get_Parameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
                            // A missing or read-only parameter is skipped without error, so the
                            // conduit keeps its default size and is still committed.
                            if (diamParam != null && !diamParam.IsReadOnly)
                            {
                                diamParam.Set(m_info.diameter);
                            }
                        }

                        tx.Commit();

                        return new Dictionary<string, object>() { { "conduitId", conduit.Id.Value } };
                    }
                    catch (Exception ex)
                    {
                        // Rolling back also discards a conduit that was already created when a
                        // later step throws.
                        tx.RollBack();
                        // Messages nest, so the caller sees e.g. "An error occurred: Failed to
                        // create conduit: Invalid type or level id".
                        throw new Exception("Failed to create conduit: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
