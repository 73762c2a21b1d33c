/*
 * A Panel that lets whatever is behind it show through: it sets extended window style bit 0x20
 * when the handle is created and skips painting its background.
 */
using System.Windows.Forms;

namespace ResultsExplorer.Controls
{
    public class TransparentPanel : Panel
    {
        public TransparentPanel()
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // OR keeps the extended styles the base class already set.
                createParams.ExStyle |= 0x20;
                return createParams;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Ignore OnPaintBackground to make panel transparent
        }
    }
}
