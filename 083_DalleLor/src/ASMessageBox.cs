/*
 * Shows a modal dialog with an optional system icon, a message drawn straight onto the form, and
 * up to three buttons labelled by the caller. Show builds a new form and buttons, keeps the
 * message and icon in static fields, and calls UpdateDisplay to hide unlabelled buttons and work
 * out the width of the button row. Layout happens in the Paint handler, which measures the
 * message, resizes the form and places the buttons. Each resize fires SizeChanged, which moves the
 * form so its centre stays put. A button click records which button was pressed and hides the
 * form, which ends ShowDialog so Show can return that result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ASBaseLibrary;

namespace DalleLor
{
    public class ASMessageBox
    {

        #region      --------------------  variables  ------------------------
        /// <summary>
        /// Distance from the form's left edge to the drawn icon; it is also the message's left
        /// margin when no icon is shown.
        /// </summary>
        private const float PICTURELEFTMARGIN = 10f;
        private const float LABELLEFTMARGIN = 60f;      //  indentation if picture box is used
        private const float RIGHTMARGIN = 10f;
        private const float TOPMARGIN = 10f;
        /// <summary>
        /// Added below the button row when Paint sets the form height. Form.Height includes the
        /// title bar and borders, so this space also absorbs them.
        /// </summary>
        private const float BOTTOMMARGIN = 35f;

        private const float SINGLELINEHEIGHT = 13f;

        private const float BUTTONWIDTH = 75f;
        private const float BUTTONHEIGHT = 23f;
        private const float GAPBETWEENBUTTONS = 15f;
        private const float GAPBETWEENBUTTONANDLABEL = 15f;

        static private Button _m_Button1;
        /// <summary>
        /// The setter detaches Click from the old button before attaching it to the new one, so a
        /// button from an earlier Show is left unwired. The other two button properties work the
        /// same way.
        /// </summary>
        static private Button m_Button1
        {
            get
            {
                return _m_Button1;
            }
            set
            {
                if (_m_Button1 != null)
                {
                    _m_Button1.Click -= Button1_Click;
                }
                _m_Button1 = value;
                if (_m_Button1 != null)
                {
                    _m_Button1.Click += Button1_Click;
                }
            }
        }

        static private Button _m_Button2;
        static private Button m_Button2
        {
            get
            {
                return _m_Button2;
            }
            set
            {
                if (_m_Button2 != null)
                {
                    _m_Button2.Click -= Button2_Click;
                }
                _m_Button2 = value;
                if (_m_Button2 != null)
                {
                    _m_Button2.Click += Button2_Click;
                }
            }
        }

        static private Button _m_Button3;
        static private Button m_Button3
        {
            get
            {
                return _m_Button3;
            }
            set
            {
                if (_m_Button3 != null)
                {
                    _m_Button3.Click -= Button3_Click;
                }
                _m_Button3 = value;
                if (_m_Button3 != null)
                {
                    _m_Button3.Click += Button3_Click;
                }
            }
        }

        static private Label _m_DescriptionLabel;
        static private Label m_DescriptionLabel
        {
            get
            {
                return _m_DescriptionLabel;
            }
            set
            {
                _m_DescriptionLabel = value;
            }
        }

        static private Form _m_DisplayForm;
        /// <summary>
        /// The setter moves the Paint and SizeChanged handlers to the new form, so layout and
        /// re-centring follow whichever form was created last.
        /// </summary>
        static private Form m_DisplayForm
        {
            get
            {
                return _m_DisplayForm;
            }
            set
            {
                if (_m_DisplayForm != null)
                {
                    _m_DisplayForm.Paint -= DisplayForm_Paint;
                    _m_DisplayForm.SizeChanged -= m_DisplayForm_SizeChanged;
                }
                _m_DisplayForm = value;
                if (_m_DisplayForm != null)
                {
                    _m_DisplayForm.Paint += DisplayForm_Paint;
                    _m_DisplayForm.SizeChanged += m_DisplayForm_SizeChanged;
                }
            }
        }

        /// <summary>
        /// The form's last known size; the SizeChanged handler measures each resize against it.
        /// </summary>
        static private Size m_DisplayFormSize;

        /// <summary>
        /// Width of the visible buttons plus the gaps between them. UpdateDisplay sets it and Paint
        /// reads it.
        /// </summary>
        static private float m_ButtonsLength;

        static private ASMessageBoxResults m_ThisResult;
        static private MessageBoxIcon m_Icon;
        static private string m_Message;        //  for sharing with DisplayForm_Paint
        #endregion

        #region      --------------------  Public Methods  -------------------
        /// <summary>
        /// All state is static, so only one box can be shown at a time. The result is reset to
        /// its default value before each call and then set by whichever button handler runs.
        /// </summary>
        static public ASMessageBoxResults Show(string Message, string Title = "", MessageBoxIcon Icon = MessageBoxIcon.None, string Button1Text = "", string Button2Text = "", string Button3Text = "")
        {
            m_Icon = Icon;
            m_Message = Message;

            m_DisplayForm = new Form();

            // Recorded before the size is zeroed, because the SizeChanged handler is already
            // attached and measures that first change against this value.
            m_DisplayFormSize = m_DisplayForm.Size;

            // The real size is only set in Paint, once the message has been measured.
            m_DisplayForm.Width = 0;
            m_DisplayForm.Height = 0;

            m_DisplayForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            m_DisplayForm.MaximizeBox = false;
            m_DisplayForm.MinimizeBox = false;

            m_DisplayForm.StartPosition = FormStartPosition.CenterParent;
            m_DisplayForm.ShowInTaskbar = false;

            m_DisplayForm.Text = Title;

            m_Button1 = new Button();
            m_Button2 = new Button();
            m_Button3 = new Button();

            m_Button1.Width = (int)BUTTONWIDTH;
            m_Button1.Height = (int)BUTTONHEIGHT;

            m_Button2.Width = (int)BUTTONWIDTH;
            m_Button2.Height = (int)BUTTONHEIGHT;

            m_Button3.Width = (int)BUTTONWIDTH;
            m_Button3.Height = (int)BUTTONHEIGHT;

            m_Button1.Text = Button1Text;
            m_Button2.Text = Button2Text;
            m_Button3.Text = Button3Text;

            m_DisplayForm.Controls.Add(m_Button1);
            m_DisplayForm.Controls.Add(m_Button2);
            m_DisplayForm.Controls.Add(m_Button3);

            // Must run after the button texts are set and before ShowDialog, because Paint needs
            // m_ButtonsLength.
            UpdateDisplay();

            // If the dialog is closed without a button click, for example from the title bar, no
            // handler sets the result and this default is returned.
            m_ThisResult = default(ASMessageBoxResults);

            // Blocks until a click handler hides the form; hiding a modal form ends ShowDialog.
            // The form is then disposed, along with the buttons it contains.
            m_DisplayForm.ShowDialog();
            m_DisplayForm.Dispose();

            return m_ThisResult;
        }
        #endregion

        #region      --------------------  Private Methods  ------------------

        static private void UpdateDisplay()
        {
            string ButtonTxt1 = m_Button1.Text;
            string ButtonTxt2 = m_Button2.Text;
            string ButtonTxt3 = m_Button3.Text;

            // Starts at three and loses one for each button whose text is empty.
            int TotalNumButtons = 3;

            float ButtonWidth = default(float);
            if (ButtonTxt1 == "")
            {
                m_Button1.Visible = false;
                // A zero width stops a hidden button from adding its width to the left-position
                // chain that Paint builds.
                m_Button1.Width = 0;
                TotalNumButtons -= 1;
            }
            else
            {
                m_Button1.Text = ButtonTxt1;
                // All buttons share the same fixed width, so taking it from the last visible one
                // is enough.
                ButtonWidth = m_Button1.Width;
            }

            if (ButtonTxt2 == "")
            {
                m_Button2.Visible = false;
                m_Button2.Width = 0;
                TotalNumButtons -= 1;
            }
            else
            {
                m_Button2.Text = ButtonTxt2;
                ButtonWidth = m_Button2.Width;
            }

            if (ButtonTxt3 == "")
            {
                m_Button3.Visible = false;
                m_Button3.Width = 0;
                TotalNumButtons -= 1;
            }
            else
            {
                m_Button3.Text = ButtonTxt3;
                ButtonWidth = m_Button3.Width;
            }

            // Example: texts "Yes", "No" and "" give 2 buttons, so 75 * 2 + 15 * 1 = 165.
            m_ButtonsLength = ButtonWidth * TotalNumButtons + GAPBETWEENBUTTONS * (TotalNumButtons - 1);

        }

        private static void Button1_Click(object sender, EventArgs e)
        {
            // Records the pressed button and hides the form, which returns control to Show. The
            // other two handlers differ only in the value they store.
            m_ThisResult = ASMessageBoxResults.Button1;
            m_DisplayForm.Hide();
        }

        private static void Button2_Click(object sender, EventArgs e)
        {
            m_ThisResult = ASMessageBoxResults.Button2;
            m_DisplayForm.Hide();
        }

        private static void Button3_Click(object sender, EventArgs e)
        {
            m_ThisResult = ASMessageBoxResults.Button3;
            m_DisplayForm.Hide();
        }

        static private void DisplayForm_Paint(object sender, PaintEventArgs e)
        {
            // Layout is redone on every paint. Setting Width and Height here fires SizeChanged,
            // but later paints arrive at the same sizes, so the layout settles.
            float LabelLeftMargin = LABELLEFTMARGIN;

            // Information, Warning, Error and Stop are aliases of Asterisk, Exclamation and Hand
            // in MessageBoxIcon, so they are drawn by these cases. None draws nothing and moves
            // the text left to the icon margin.
            switch (m_Icon)
            {
                case MessageBoxIcon.Asterisk:
                    e.Graphics.DrawIcon(System.Drawing.SystemIcons.Asterisk, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                    break;
                case MessageBoxIcon.Hand:
                    e.Graphics.DrawIcon(System.Drawing.SystemIcons.Error, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                    break;
                case MessageBoxIcon.Exclamation:
                    e.Graphics.DrawIcon(System.Drawing.SystemIcons.Exclamation, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                    break;
                case MessageBoxIcon.None:
                    LabelLeftMargin = PICTURELEFTMARGIN;
                    break;
                case MessageBoxIcon.Question:
                    e.Graphics.DrawIcon(System.Drawing.SystemIcons.Question, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                    break;
            }

            StringFormat stringFormat = new StringFormat();
            // With this flag, control characters such as layout marks are drawn with a visible
            // glyph instead of being hidden.
            stringFormat.FormatFlags = StringFormatFlags.DisplayFormatControl;

            System.Drawing.Font font = new System.Drawing.Font(m_DisplayForm.Font, System.Drawing.FontStyle.Regular);
            // Lines are wrapped at 1000 units wide, so a long message grows taller rather than
            // wider.
            SizeF size_layout = new SizeF(1000f, 3000f);
            SizeF size_measured = default(SizeF);

            int chars_fitted;
            int lines_filled;

            size_measured = e.Graphics.MeasureString(m_Message, font, size_layout, stringFormat, out chars_fitted, out lines_filled);

            // Gives even very short messages at least 20 units of text height before the buttons.
            if (size_measured.Height < 20f)
            {
                size_measured.Height = 20f;
            }

            // Example: with an icon and a measured size of 200 x 20, width = 60 + 200 + 10 = 270
            // and height = 10 + 20 + 15 + 23 + 35 = 103.
            m_DisplayForm.Width = (int)Math.Round(LabelLeftMargin + size_measured.Width + RIGHTMARGIN);
            m_DisplayForm.Height = (int)Math.Round(TOPMARGIN + size_measured.Height + GAPBETWEENBUTTONANDLABEL + BUTTONHEIGHT + BOTTOMMARGIN);

            // Widens the form when the button row does not fit, adding the label margin on both
            // sides. For example, a 165-wide row with an icon needs 165 + 120 = 285.
            if (m_DisplayForm.Width < m_ButtonsLength)
            {
                m_DisplayForm.Width = (int)Math.Round(m_ButtonsLength + 2 * LabelLeftMargin);
            }

            float ButtonsTop = TOPMARGIN + size_measured.Height + GAPBETWEENBUTTONANDLABEL;

            m_Button1.Top = (int)Math.Round(ButtonsTop);
            m_Button2.Top = (int)Math.Round(ButtonsTop);
            m_Button3.Top = (int)Math.Round(ButtonsTop);

            // Centres the row. With width 270 and length 165, Left = 135 - 82.5 = 52.5, which
            // Math.Round rounds to even as 52. Button 2 then sits at 52 + 75 + 15 = 142.
            m_Button1.Left = (int)Math.Round((m_DisplayForm.Width / 2.0) - (m_ButtonsLength / 2));
            m_Button2.Left = (int)Math.Round(m_Button1.Left + m_Button1.Width + GAPBETWEENBUTTONS);
            m_Button3.Left = (int)Math.Round(m_Button2.Left + m_Button2.Width + GAPBETWEENBUTTONS);

            // Uses the same font and format as the measurement, so the drawn text matches the size
            // the layout was built on.
            e.Graphics.DrawString(m_Message, font, SystemBrushes.ControlText, LabelLeftMargin, TOPMARGIN, stringFormat);
        }

        static private void m_DisplayForm_SizeChanged(object sender, EventArgs e)
        {
            // Moves the form by half of each size change so its centre stays fixed. For example,
            // if the width grows from 100 to 270, Left decreases by 85.
            m_DisplayForm.Left = Convert.ToInt32(m_DisplayForm.Left - ((((Control)sender).Width - m_DisplayFormSize.Width) / 2.0));
            m_DisplayForm.Top = Convert.ToInt32(m_DisplayForm.Top - ((((Control)sender).Height - m_DisplayFormSize.Height) / 2.0));
            // Stores the new size as the baseline for the next change.
            m_DisplayFormSize = ((Control)sender).Size;
        }
        #endregion

    }
}
