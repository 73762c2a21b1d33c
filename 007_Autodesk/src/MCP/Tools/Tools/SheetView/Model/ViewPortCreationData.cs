/*
 * Carries the input for placing a view on a sheet: the target sheet id, the id of the view to
 * place, and its position given as an array of numbers.
 */
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.SheetView.Model
{
    public class ViewPortCreationData
    {
        [Description("Id of the sheet to place the view on.")]
        public long SheetId { get; set; }

        [Description("Id of the view to place.")]
        public long ViewId { get; set; }

        [Description("2-dimensional view position on the sheet.")]
        public double[] ViewPosition { get; set; }
    }
}
