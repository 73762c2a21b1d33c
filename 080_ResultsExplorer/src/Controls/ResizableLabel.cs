using System;
using System.Drawing;
using System.Windows.Forms;

namespace ResultsExplorer.Controls
{
    public class ResizableLabel : Label
    {
        /// <summary>
        /// Guards against re-entry: setting Height raises OnSizeChanged, which would call
        /// ResizeLabel again.
        /// </summary>
        private bool isResizing = false;

        public ResizableLabel()
        {
            // Auto sizing is off so that the width stays fixed and only the height follows the
            // wrapped text.
            this.AutoSize = false;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Call the base class OnPaint to draw the label's content
            base.OnPaint(pe);
        }

        // Resize the label based on the text and font
        private void ResizeLabel()
        {
            if (isResizing)
                return;

            try
            {
                isResizing = true;

                // Width is fixed and height unbounded, so WordBreak wraps the text and the
                // measured height covers all lines.
                Size constraint = new Size(Width, int.MaxValue);
                Size size = TextRenderer.MeasureText(this.Text, this.Font, constraint, TextFormatFlags.WordBreak);

                // Adjust the height of the label to fit the text
                Height = size.Height;
            }
            catch { }
            finally
            {
                isResizing = false;
            }
        }

        // Override OnTextChanged to trigger resizing when text changes
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ResizeLabel();
        }

        // Override OnFontChanged to trigger resizing when font changes
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ResizeLabel();
        }

        // Override OnSizeChanged to trigger resizing when size changes
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeLabel();
        }
    }
}
