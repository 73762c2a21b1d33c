/*
 * Places an existing view onto a sheet as a viewport at a given sheet position and reports the new
 * viewport's id. CreateViewPort stores the sheet id, the view id and the position array in fields
 * and calls ProcessRequest. Execute reads those fields, checks the array and both elements, then
 * creates the viewport in a single transaction. Once committed, it asks the UI to show the sheet.
 */
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ModelContextProtocol.Server;
using System;
using Autodesk.Assistant.Tools;
using System.Collections.Generic;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreateViewPortTool : ToolBase
    {
        private long m_sheetId;
        private long m_viewId;
        /// <summary>
        /// Holds the caller's array itself rather than a copy, so the change Execute makes to index
        /// 2 is visible to whoever passed the array.
        /// </summary>
        private double[] m_viewPosition;

        public override string ToolName => "createViewPort";

        [McpServerTool(Name = "createViewPort", 
            Title = "Create View Port", 
            ReadOnly = false)]
        [Description("Place a view on the sheet at the given location.")]
        public Dictionary<string, object> CreateViewPort(
            [Description("The sheet id")] long sheetId,
            [Description("The view id")] long viewId,
            [Description("The view's position on the sheet as an array of three double values: X, Y, and Z.")] double[] viewPosition)
        {
            m_sheetId = sheetId;
            m_viewId = viewId;
            m_viewPosition = viewPosition;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                // The position is validated in Execute rather than in the entry method. A null
                // array, or one whose length is not three, raises an ArgumentException that the
                // outer catch turns into a HandleError result.
                if (m_viewPosition == null || m_viewPosition.Length != 3)
                {
                    throw new ArgumentException("Invalid view position! The array must have exactly three elements representing X, Y, and Z coordinates.");
                }

                var sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
                if (sheet == null)
                {
                    throw new Exception("Invalid sheet id!");
                }

                // Any View subtype passes this check, and whether it can actually be placed is
                // left to Viewport.Create.
                var view = doc.GetElement(new ElementId(m_viewId)) as Autodesk.Revit.DB.View;
                if (view == null)
                {
                    throw new Exception("Invalid view id!");
                }

                // Restrict placement on the sheet surface (Z should always be 0 on a sheet)
                m_viewPosition[2] = 0;
                
                // The Z value has just been forced to 0, so a requested position of (3, 2, 7) is
                // placed at (3, 2, 0) on the sheet.
                using (var tx = new Transaction(doc))
                {
                    tx.Start("Create Viewport");
                    try
                    {
                        var viewport = Autodesk.Revit.DB.Viewport.Create(doc, sheet.Id, view.Id, new XYZ(m_viewPosition[0], m_viewPosition[1], m_viewPosition[2]));
                        tx.Commit();
                        // The sheet is requested as the view to show only after Commit, so it
                        // already contains the new viewport.
                        uiApp.ActiveUIDocument.RequestViewChange(sheet);

                        var result = new Dictionary<string, object>
                        {
                            { "viewportId", viewport.Id.ToString() }
                        };
                        return result;
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the uncommitted viewport and rethrows with a prefix, and the
                        // outer catch wraps the message again.
                        tx.RollBack();
                        throw new Exception("Failed to create viewport: " + ex.Message);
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
