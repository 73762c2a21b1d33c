using System;
using System.Collections.Generic;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    /// <summary>
    /// This server uses the DirectContext3D service to draw content to Revit's 3D Scene
    /// </summary>
    internal class DirectContext3DViewerServer : IDirectContext3DServer
    {
        /// <summary>
        /// Each document stores their own data
        /// </summary>
        public Dictionary<Document, List<DirectContext3DPerDocumentData>> PerDocumentData = new Dictionary<Document, List<DirectContext3DPerDocumentData>>();

        #region IExternalServer Implementation calls
        /// <summary>
        /// Gets the server's ID
        /// </summary>
        /// <returns>An ID</returns>
        public Guid GetServerId()
        {
            // Fixed id: this server is identified across sessions by this value.
            return new Guid("A124097E-34F6-4A18-AFEC-C7B0AF056CFC");
        }

        /// <summary>
        /// Gets vendor/company information
        /// </summary>
        /// <returns>A vendor ID</returns>
        public string GetVendorId()
        {
            return "ADSK";
        }

        /// <summary>
        /// Gets the service Id which this external server will work with
        /// </summary>
        /// <returns>A service ID</returns>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.DirectContext3DService;
        }

        /// <summary>
        /// Gets a brief name for this server
        /// </summary>
        /// <returns>A name</returns>
        public string GetName()
        {
            return "Forma Wind Analysis Draw Server";
        }

        /// <summary>
        /// Gets a brief description for this server
        /// </summary>
        /// <returns>A description</returns>
        public string GetDescription()
        {
            return "Forma Wind Analysis in view drawing server";
        }

        /// <summary>
        /// Gets the application ID for a application that uses this server
        /// </summary>
        /// <returns>An application ID</returns>
        public string GetApplicationId()
        {
            return "";
        }

        /// <summary>
        /// Gets the source ID for a source that uses this server
        /// </summary>
        /// <returns>A source ID</returns>
        public string GetSourceId()
        {
            return "";
        }

        /// <summary>
        /// The triangles do not have handles associated with them, no information to return
        /// </summary>
        /// <returns>False</returns>
        public bool UsesHandles()
        {
            return false;
        }

        /// <summary>
        /// We can always execute and draw this item
        /// </summary>
        /// <param name="view">The view drawing the item</param>
        /// <returns>True</returns>
        public bool CanExecute(View view)
        {
            return true;
        }

        /// <summary>
        /// Returns the bounding box of the content we're drawing
        /// </summary>
        /// <param name="view">The view drawing the item</param>
        /// <returns>A bounding box that fits around our content</returns>
        public Outline GetBoundingBox(View view)
        {
            // API can probe us with a null view or a view whose document
            // has no data registered.
            if (view?.Document == null ||
                !PerDocumentData.ContainsKey(view.Document))
            {
                // Return a default bounding box to ensure valid outline
                return new Outline(new XYZ(-10, -10, -10), new XYZ(10, 10, 10));
            }

            List<DirectContext3DPerDocumentData> data = PerDocumentData[view.Document];

            // Handle empty or null data list
            if (data == null || data.Count == 0)
            {
                // Return a default bounding box to ensure valid outline
                return new Outline(new XYZ(-10, -10, -10), new XYZ(10, 10, 10));
            }

            // Get the first bounding box
            Outline result = data[0].GetBoundingBox();
            // Return a new outline instance to avoid reference issues
            result = new Outline(result.MinimumPoint, result.MaximumPoint);

            for (int i = 1; i < data.Count; i++)
            {
                // Get the next bounding box, and add the min and max of it to the outline
                Outline cur = data[i].GetBoundingBox();
                result.AddPoint(cur.MinimumPoint);
                result.AddPoint(cur.MaximumPoint);
            }

            return result;
        }

        /// <summary>
        /// Implements IDirectContext3DServer.UseInTransparentPass.
        /// Returning true makes Revit invoke this server in the transparent
        /// pass as well, where transparent-colored items are drawn.
        /// </summary>
        /// <param name="view">The view being rendered.</param>
        /// <returns>true to trigger transparent-pass invocation.</returns>
        public bool UseInTransparentPass(View view)
        {
            // Always true so Revit calls RenderScene in both passes; each item filters by its own
            // transparency.
            return true;
        }
        #endregion

        private static bool IsValidView(View view)
        {
            // Only these view types are drawn; all others are skipped.
            switch (view.ViewType)
            {
                case ViewType.ThreeD:
                case ViewType.FloorPlan:
                case ViewType.Section:
                case ViewType.Elevation:
                case ViewType.EngineeringPlan:
                case ViewType.AreaPlan:
                case ViewType.Detail:
                case ViewType.Walkthrough:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Called to render our scene into the document
        /// </summary>
        /// <param name="view">The view to draw to</param>
        /// <param name="displayStyle">The document's display style</param>
        public void RenderScene(View view, DisplayStyle displayStyle)
        {
            if (view == null)
                return;
            if (!view.IsValidObject)
                return;
            if (!IsValidView(view))
                return;
            var document = view.Document;
            if (document == null)
                return;
            if (!document.IsValidObject)
                return;

            // Detect which render pass we are in. Revit invokes this server once
            // per pass when UseInTransparentPass returns true, so each item
            // skips the mismatched pass.
            bool isTransparentPass = DrawContext.IsTransparentPass();

            if (!PerDocumentData.ContainsKey(document))
                return;

            List<DirectContext3DPerDocumentData> data = PerDocumentData[document];

            if (data == null)
                return;

            // Draw each data set
            data.ForEach(x => x.Draw(isTransparentPass));
        }
    }
}
