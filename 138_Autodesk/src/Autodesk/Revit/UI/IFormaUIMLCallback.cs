using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI {
    /// <summary>
    /// An interface for implementing the Forma Land Model Editor UI callbacks.
    /// </summary>
    internal interface IFormaUIMLCallback : IExternalServer
    {
        /// <summary>
        /// A callback indicating that the Forma Land Model data was set in the editor.
        /// </summary>
        /// <param name="document">The Document associated with the Editor.</param>
        /// <param name="viewId">The ElementId of the view in which the Editor was launched.</param>
        /// <param name="areaCenter">The botton left of the editing area, which is used as the editor's root coordinate.</param>
        /// <param name="canceled">A flag indicating if the Editor window was closed by cancel button or escape key.</param>
        void DataSetInEditor(Document document, ElementId viewId, XYZ areaCenter, bool canceled);

        /// <summary>
        /// A callback called before the editor window is brought up which allows the add-in to setup any UI or other data necessary to support the Forma Editor.
        /// </summary>
        /// <param name="document">The Document associated with the connected scenario.</param>
        void PrepareEditorData(Document document);

        /// <summary>
        /// A callback called before the editor window is brought up which allows the add-in to clean up any UI or other data.
        /// </summary>
        void CleanEditorData();

        /// <summary>
        /// This function allows the Forma editor to get the set of data graphics to be drawn on the imported building model.
        /// When this API is called, Revit is asking for a survey of 3d box positions in WC coordinates which will allow Revit to
        /// evaluate whether or not the scene needs to be re-drawn and then also allow revit to perform culling with sufficient
        /// future proofing, for example so that rotating a view in housing won't require re-drawing when nothing has changed.
        /// When the DataGraphics are to be re-drawn, this API will be called a second time with box coordinates corresponding
        /// to the visible part of the scene.
        /// </summary>
        /// <param name="pointerLineStart">The start point of the screen pointer line in WC coordinates.</param>
        /// <param name="pointerLineEnd">The end point of the screen pointer line in WC coordinates.</param>
        /// <returns>The min and max points in coordinates local to the editor subcategory root location.</returns>
        XYZ EditorRequestWaitingForDataGraphics(XYZ pointerLineStart, XYZ pointerLineEnd);
    }
}
