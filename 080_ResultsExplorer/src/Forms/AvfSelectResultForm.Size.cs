using System.Drawing;
using System.Windows.Forms;

namespace ResultsExplorer.Forms
{
  public partial class AvfSelectResultForm
  {
    /// <summary>
    /// Fills the widths the layout works from: the frame border, the narrow width (the node
    /// column within the margins), the wide default and the screen's working area as maximum.
    /// </summary>
    private void SetExtremes()
    {
      clientFrameThickness = (Width - ClientSize.Width) / 2;
      clientWidthNarrow = minimumGridNodeColumnWidth + 2 * ControlMargin;
      clientWidthNotNarrow = DefaultClientSize.Width;
      Rectangle workingArea = Screen.FromControl(this).WorkingArea;
      clientMaxWidthNotNarrow = workingArea.Width;
      clientMaxHeight = workingArea.Height;
      MaximumSize = new Size(clientMaxWidthNotNarrow, clientMaxHeight);
    }

    private void SetDefaultSize()
    {
      ClientSize = narrowMode ? new Size(clientWidthNarrow, DefaultClientSize.Height) : DefaultClientSize;
    }
  }
}
