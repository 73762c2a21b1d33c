/*
 * Renders a joint's stiffness-rotation diagram into an image file. The positive-moment case lies
 * right of the vertical axis and the negative-moment case is mirrored to its left. The constructor
 * stores both sets of resistance, rotation, stiffness and design-moment values and creates the
 * output folder. DrawDiagram runs DiagramDrawing, which formats and measures every label on a
 * scratch bitmap and sizes the margins from those widths. It then rescales rotations and
 * stiffnesses into small ranges, draws axes, guide lines and red stiffness steps, and saves the
 * image. The private string helpers trim the formatted prompt texts to the short forms shown on
 * the picture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace EC3JointDesign
{
    internal class StiffnessRotationConclusionDiagram
    {
        /// <summary>
        /// Each quantity comes as a Pos/Neg pair. The SjElPl pair is not set by the constructor but
        /// computed in DiagramDrawing, which also rescales the SjIni and SjElPl fields in place.
        /// </summary>
        double m_dMjRdPos, m_dPhiElPos, m_dPhiPlPos, m_dSjPos, m_dSjIniPos, m_dSjElPlPos, m_dMEdPos;
        double m_dMjRdNeg, m_dPhiElNeg, m_dPhiPlNeg, m_dSjNeg, m_dSjIniNeg, m_dSjElPlNeg, m_dMEdNeg;
        string m_sOutputPath;

        /// <summary>
        /// These start as the 400 by 400 base plot size in pixels. DiagramDrawing widens m_nDimX by
        /// both side margins and m_nDimY by twice m_nMargins, writing back to these fields, so each
        /// further call adds the margins again.
        /// </summary>
        int m_nDimX;
        int m_nDimY;
        int m_nLineThickness;
        int m_nMargins;
        int m_nMargins_Left;
        int m_nMargins_Right;
        string m_sCaseNamePos, m_sCaseNameNeg;

        private JointDesignUtils.UnitFormattableString m_UnitFormattableString;

        /// <summary>
        /// Only the folder of the output path is created here; the image file itself is written by
        /// DrawDiagram.
        /// </summary>
        public StiffnessRotationConclusionDiagram(JointDesignUtils.UnitsManager UM, string _sOutputPath, double _dMjRdPos,
            double _dPhiElPos, double _dPhiPlPos, double _dSjPos, double _dSjIniPos, double _dMEdPos, string _sCaseNamePos,
            double _dMjRdNeg, double _dPhiElNeg, double _dPhiPlNeg, double _dSjNeg, double _dSjIniNeg, double _dMEdNeg, string _sCaseNameNeg)
        {
            m_sOutputPath = _sOutputPath;
            m_dMjRdPos = _dMjRdPos;
            m_dPhiElPos = _dPhiElPos;
            m_dPhiPlPos = _dPhiPlPos;
            m_dSjPos = _dSjPos;
            m_dSjIniPos = _dSjIniPos;
            m_dMEdPos = _dMEdPos;

            m_dMjRdNeg = _dMjRdNeg;
            m_dPhiElNeg = _dPhiElNeg;
            m_dPhiPlNeg = _dPhiPlNeg;
            m_dSjNeg = _dSjNeg;
            m_dSjIniNeg = _dSjIniNeg;
            m_dMEdNeg = _dMEdNeg;
            m_sCaseNameNeg = _sCaseNameNeg;

            m_sCaseNamePos = _sCaseNamePos;

            m_nDimX = 400;
            m_nDimY = 400;
            m_nMargins = 40;
            m_nMargins_Left = 40;
            m_nMargins_Right = 40;
            m_nLineThickness = 2;

            m_UnitFormattableString = new UnitFormattableString(UM);
            // Removing the file name text from the path leaves the folder, including its trailing
            // separator.
            string folder = m_sOutputPath.Replace(System.IO.Path.GetFileName(m_sOutputPath), "");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        public void DrawDiagram()
        {
            DiagramDrawing();
        }

        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Method that generates the picture
        /// </summary>
        private void DiagramDrawing()
        {
            // Any exception from formatting, drawing or saving is caught at the end and only its
            // message is read. DrawDiagram then returns normally without an image being written.
            try
            {

                Font iniFont = new Font("Arial", 8, FontStyle.Regular);

                Font boldFont = new Font("Arial", 9, FontStyle.Bold);

                // A 1x1 scratch bitmap gives a Graphics for measuring text before the final canvas
                // size is known. g is reassigned once the real bitmap exists.
                Bitmap tempBmp = new Bitmap(1, 1);
                Graphics g = Graphics.FromImage(tempBmp);

                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                //Anti-aliasing settings

                int picWidth = m_nDimX;
                int picHeight = m_nDimY;

                // The moment unit fetched here supplies the symbol that is stripped from value
                // labels and shown once in the M axis title.
                IUnit unitreturnM = (IUnit)new DSCROOTSCOMLib.UnitClass();
                GenericString.UnitsManager.ASUnitsManager.getUnitOfMoment(unitreturnM);

                string sPhiLabel = Prompts.Instance["JMomentRotationDiagram_PHI"];
                // The prompt texts carry the placeholder PHI, which is replaced by the Greek
                // letter.
                sPhiLabel = sPhiLabel.Replace(@"PHI", "Φ");

                string sPhiElPlPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPlPos);
                sPhiElPlPos = sPhiElPlPos.Replace(@"PHI", "Φ");
                // The value the prompt formatted is discarded. eFormat keeps the text up to '='
                // and appends the rotation in scientific notation.
                eFormat(sPhiElPlPos, m_dPhiPlPos, out sPhiElPlPos);

                string sPhiElPlNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPlNeg);
                sPhiElPlNeg = sPhiElPlNeg.Replace(@"PHI", "Φ");
                eFormat(sPhiElPlNeg, m_dPhiPlNeg, out sPhiElPlNeg);

                string sPhiEl1Pos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiElPos);
                sPhiEl1Pos = sPhiEl1Pos.Replace(@"PHI", "Φ");
                eFormat(sPhiEl1Pos, m_dPhiElPos, out sPhiEl1Pos);

                string sPhiEl1Neg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiElNeg);
                sPhiEl1Neg = sPhiEl1Neg.Replace(@"PHI", "Φ");
                eFormat(sPhiEl1Neg, m_dPhiElNeg, out sPhiEl1Neg);

                string sSjIniPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIniPos);
                string sSjIniNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIniNeg);

                string sStiffRotUnit = "";
                // The stiffness unit is read from the Sj,ini label before its moment symbol is
                // stripped. It reappears only in the vertical axis title built below.
                getStiffnessRotationUnit(sSjIniPos, out sStiffRotUnit);
                sSjIniPos = sSjIniPos.Replace(unitreturnM.getSymbol(), @"");
                // Strip the moment symbol, keep the text before the first '/', then drop the
                // fractional digits, leaving a short label.
                uMFormat(sSjIniPos, out sSjIniPos);
                noDigits(sSjIniPos, out sSjIniPos);
                sSjIniNeg = sSjIniNeg.Replace(unitreturnM.getSymbol(), @"");
                uMFormat(sSjIniNeg, out sSjIniNeg);
                noDigits(sSjIniNeg, out sSjIniNeg);

                string sSuffSjElPl = GenericString.Format(Prompts.Instance["JStiffnessRotationDiagram_S"], sStiffRotUnit);

                string sMEdValPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEdPos);
                string sMEdValNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEdNeg);

                string sCaseNamePos = m_sCaseNamePos;
                string sCaseNameNeg = m_sCaseNameNeg;

                if (m_dPhiPlPos != m_dPhiElPos)
                {
                    // This is the elastic-plastic stiffness, one third of MjRd over the rotation
                    // range. MjRd=300, phiPl=0.02 and phiEl=0.01 give 300/3/0.01 = 10000. Equal
                    // rotations give 0 rather than a division by zero.
                    m_dSjElPlPos = m_dMjRdPos / 3 / (m_dPhiPlPos - m_dPhiElPos);
                }
                else
                {
                    m_dSjElPlPos = 0;
                }

                if (m_dPhiPlNeg != m_dPhiElNeg)
                {
                    m_dSjElPlNeg = m_dMjRdNeg / 3 / (m_dPhiPlNeg - m_dPhiElNeg);
                }
                else
                {
                    m_dSjElPlNeg = 0;
                }

                string sFormat = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPlPos);
                string sFormatNeg = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPlNeg);
                sFormatNeg = sFormatNeg.Replace(unitreturnM.getSymbol(), @"");
                uMFormat(sFormatNeg, out sFormatNeg);
                noDigits(sFormatNeg, out sFormatNeg);

                string sMjRdValPos = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRdPos);
                sMjRdValPos = sMjRdValPos.Replace(unitreturnM.getSymbol(), @"");

                // This label carries two thirds of MjRd.
                string sMjRdValPos2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], 2.0 / 3.0 * m_dMjRdPos);
                sMjRdValPos2 = sMjRdValPos2.Replace(unitreturnM.getSymbol(), @"");

                string M = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_M"], unitreturnM.getSymbol());
                double tempSizeMultiplyer = g.MeasureString(M, boldFont).Width;
                double sizeVal0Pos = g.MeasureString(sMjRdValPos, iniFont).Width;
                double sizeVal1Pos = g.MeasureString(sMjRdValPos2, iniFont).Width;

                double sizePhiLabel = g.MeasureString(sPhiLabel, boldFont).Width;
                double sizePhiEl1Pos = g.MeasureString(sPhiEl1Pos, iniFont).Width;
                double sizePhiElPlPos = g.MeasureString(sPhiElPlPos, iniFont).Width;
                double sizePhiEl1Neg = g.MeasureString(sPhiEl1Neg, iniFont).Width;

                double sizeSjIni = g.MeasureString(sSjIniPos, boldFont).Width;
                // It is measured before the unit is stripped just below, so the right margin
                // leaves room for the longer text.
                double sizeSjElPl = g.MeasureString(sFormat, boldFont).Width;
                sFormat = sFormat.Replace(unitreturnM.getSymbol(), @"");
                uMFormat(sFormat, out sFormat);
                noDigits(sFormat, out sFormat);

                // The left margin fits the widest of the M axis title and the two moment value
                // labels, plus one pixel. The right margin fits the phi axis title plus the SjElPl
                // label.
                m_nMargins_Left = (int)Math.Max(tempSizeMultiplyer, Math.Max(sizeVal0Pos, sizeVal1Pos));
                m_nMargins_Left += 1;
                m_nMargins_Right = (int)(sizePhiLabel) + (int)(sizeSjElPl);

                // The canvas grows around the base plot: margins of 60 and 120 with m_nMargins 40
                // give a 580 by 480 bitmap.
                m_nDimX = m_nDimX + m_nMargins_Left + m_nMargins_Right;
                m_nDimY = m_nDimY + 2 * m_nMargins;

                Bitmap myBmp = new Bitmap(m_nDimX, m_nDimY);
                g = Graphics.FromImage(myBmp);
                g.Clear(Color.White);

                Brush BlackBrush = new System.Drawing.SolidBrush(Color.Black);
                // The origin sits midway across the plot area between the side margins and midway
                // down. The vertical axis runs from m_nMargins below the top edge to m_nMargins
                // below the origin.
                System.Drawing.Point pOrigin = new System.Drawing.Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nDimY / 2);
                System.Drawing.Point pLeft = new System.Drawing.Point(m_nMargins_Left, m_nDimY / 2);
                System.Drawing.Point pTop = new System.Drawing.Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right) / 2, m_nMargins);
                System.Drawing.Point pRight = new System.Drawing.Point(m_nDimX - m_nMargins_Right, m_nDimY / 2);
                System.Drawing.Point pDown = new System.Drawing.Point(pTop.X, pOrigin.Y + m_nMargins);
                // Integer division of the 400 px base size gives 2 px per scaled unit. A scaled
                // value of 99 therefore stays within the 200 px half width.
                double multiplyValX = (picWidth) / 200;
                double multiplyValY = (picHeight) / 200;
                double multiplyValXNeg = (picWidth) / 200;
                double multiplyValYNeg = (picHeight) / 200;

                Pen mylinePen = new Pen(Color.Lime, (float)m_nLineThickness / 2);
                g.DrawLine(mylinePen, pDown, pTop);
                g.DrawLine(mylinePen, pLeft, pRight);

                // Rotations are multiplied by 10000 and truncated. The plastic rotation's size
                // then picks one power of ten, applied to both so their ratio holds. phiPl=0.035
                // gives 350, divided to 35, and phiEl=0.012 gives 120, divided to 12; they plot 70
                // and 24 px right of the origin. Values 0 to 9 are multiplied by 10, and negative
                // values are left as they are.
                int phiElPos = (int)(m_dPhiElPos * 10000);
                int phiPlPos = (int)(m_dPhiPlPos * 10000);
                int phiElNeg = (int)(m_dPhiElNeg * 10000);
                int phiPlNeg = (int)(m_dPhiPlNeg * 10000);

                if (phiPlPos > 9999)
                {
                    phiPlPos =phiPlPos / 1000;
                    phiElPos = phiElPos / 1000;
                }
                else if (phiPlPos > 999)
                {
                    phiPlPos = phiPlPos / 100;
                    phiElPos = phiElPos / 100;
                }
                else if (phiPlPos > 99)
                {
                    phiPlPos = phiPlPos / 10;
                    phiElPos = phiElPos / 10;
                }
                else if ((phiPlPos >= 0) && (phiPlPos < 10))
                {
                    phiPlPos *= 10;
                    phiElPos *= 10;
                }

                if (phiPlNeg > 9999)
                {
                    phiPlNeg = phiPlNeg / 1000;
                    phiElNeg = phiElNeg / 1000;
                }
                else if (phiPlNeg > 999)
                {
                    phiPlNeg = phiPlNeg / 100;
                    phiElNeg = phiElNeg / 100;
                }
                else if (phiPlNeg > 99)
                {
                    phiPlNeg = phiPlNeg / 10;
                    phiElNeg = phiElNeg / 10;
                }
                else if ((phiPlNeg >= 0) && (phiPlNeg < 10))
                {
                    phiPlNeg *= 10;
                    phiElNeg *= 10;
                }
 

                int PhiElGap = (int)(g.MeasureString(sPhiEl1Pos, iniFont).Width - (multiplyValX * phiPlPos - multiplyValX * phiElPos));
                if (PhiElGap < 0)
                    PhiElGap = 8;
                else
                    PhiElGap += 8;

                int PhiElGapNeg = (int)(g.MeasureString(sPhiEl1Neg, iniFont).Width - (multiplyValXNeg * phiPlPos - multiplyValXNeg * phiElPos));
                if (PhiElGapNeg < 0)
                    PhiElGapNeg = 8;
                else
                    PhiElGapNeg += 8;

                // Positive-side rotations lie right of the origin and negative-side ones left of
                // it, all on the rotation axis.
                Point pPhiElPos = new Point((int)(Math.Abs(pOrigin.X + multiplyValX * phiElPos)), pOrigin.Y);
                Point pPhiPlPos = new Point((int)(Math.Abs(pOrigin.X + multiplyValX * phiPlPos)), pOrigin.Y);
                Point pPhiElNeg = new Point((int)(Math.Abs(pOrigin.X - multiplyValXNeg * phiElNeg)), pOrigin.Y);
                Point pPhiPlNeg = new Point((int)(Math.Abs(pOrigin.X - multiplyValXNeg * phiPlNeg)), pOrigin.Y);

                g.DrawLine(mylinePen, new Point(pPhiElPos.X, pOrigin.Y), new Point(pPhiElPos.X, pTop.Y));
                g.DrawLine(mylinePen, new Point(pPhiPlPos.X, pOrigin.Y), new Point(pPhiPlPos.X, pTop.Y));
                // The plastic rotation label is set one text line lower than the elastic one, so
                // the two do not overlap when the guides are close.
                g.DrawString(sPhiEl1Pos, iniFont, BlackBrush, pPhiElPos.X, pOrigin.Y + 4);
                g.DrawString(sPhiElPlPos, iniFont, BlackBrush, pPhiPlPos.X, pOrigin.Y + 4 + (int)(g.MeasureString(sPhiEl1Pos, iniFont).Height));

                g.DrawLine(mylinePen, new Point(pPhiElNeg.X, pOrigin.Y), new Point(pPhiElNeg.X, pTop.Y));
                g.DrawLine(mylinePen, new Point(pPhiPlNeg.X, pOrigin.Y), new Point(pPhiPlNeg.X, pTop.Y));
                // Negative-side labels are shifted left by the positive-side label widths so they
                // end near their guide line.
                g.DrawString(sPhiEl1Neg, iniFont, BlackBrush, pPhiElNeg.X - (int)sizePhiEl1Pos + 4, pOrigin.Y + 4);
                g.DrawString(sPhiElPlNeg, iniFont, BlackBrush, pPhiPlNeg.X - (int)sizePhiElPlPos + 4, pOrigin.Y + (int)(g.MeasureString(sPhiEl1Neg, iniFont).Height) + 4);

                // Sj,ini is brought into a small range the same way, and SjElPl is scaled by the
                // same factor. Above 99999 it is divided by 10000 and then passes through the
                // chain below too: 1,500,000 becomes 150, then 15.
                if(m_dSjIniPos>99999)
                {
                    m_dSjIniPos =(int)(m_dSjIniPos/ 10000);
                    m_dSjElPlPos = (int)(m_dSjElPlPos/ 10000);
                }
                if (m_dSjIniPos > 9999)
                {
                    m_dSjIniPos = (int)(m_dSjIniPos / 1000);
                    m_dSjElPlPos = (int)(m_dSjElPlPos / 1000);
                }
                else if (m_dSjIniPos > 999)
                {
                    m_dSjIniPos = (int)(m_dSjIniPos / 100);
                    m_dSjElPlPos = (int)(m_dSjElPlPos / 100);
                }
                else if (m_dSjIniPos > 99)
                {
                    // In this branch the vertical scale changes as well. With 15, c =
                    // (int)(10/2.5) = 4 and the 2 px scale becomes 8, so the step is 120 px above
                    // the axis before the check below. When c is 1, which happens for 41 to 90
                    // after division, the scale is raised by addition instead.
                    m_dSjIniPos = (int)(m_dSjIniPos / 10);
                    m_dSjElPlPos = (int)(m_dSjElPlPos / 10);

                    int c = (int)(10 / (m_dSjIniPos / 10 + 1));

                    if (c == 1)
                    {
                        multiplyValY += (m_dSjIniPos / 10 + 1) / multiplyValY;
                    }
                    else
                    {
                        multiplyValY *= 10 / (m_dSjIniPos / 10 + 1);
                    }
                }
                else if ((m_dSjIniPos >= 0) && (m_dSjIniPos < 10))
                {
                    m_dSjIniPos *= 10;
                    m_dSjElPlPos *= 10;
                }
                // Both values are truncated to whole units. If the two stiffness levels are closer
                // than a text line, the vertical scale doubles to pull their labels apart.
                m_dSjIniPos = (int)(m_dSjIniPos);
                m_dSjElPlPos = (int)(m_dSjElPlPos);
                if (m_dSjIniPos - m_dSjElPlPos < g.MeasureString(sSjIniPos, iniFont).Height - 1)
                {
                    multiplyValY *= 2;
                }

                // The negative side is scaled the same way, using its own multiplier.
                if (m_dSjIniNeg > 99999)
                {
                    m_dSjIniNeg = (int)(m_dSjIniNeg / 10000);
                    m_dSjElPlNeg = (int)(m_dSjElPlNeg / 10000);
                }
                if (m_dSjIniNeg > 9999)
                {
                    m_dSjIniNeg = (int)(m_dSjIniNeg / 1000);
                    m_dSjElPlNeg = (int)(m_dSjElPlNeg / 1000);
                }
                else if (m_dSjIniNeg > 999)
                {
                    m_dSjIniNeg = (int)(m_dSjIniNeg / 100);
                    m_dSjElPlNeg = (int)(m_dSjElPlNeg / 100);
                }
                else if (m_dSjIniNeg > 99)
                {
                    m_dSjIniNeg = (int)(m_dSjIniNeg / 10);
                    m_dSjElPlNeg = (int)(m_dSjElPlNeg / 10);
                    int c = (int)(10 / (m_dSjIniNeg / 10 + 1));

                    if (c == 1)
                    {
                        multiplyValYNeg += (m_dSjIniNeg / 10 + 1) / multiplyValYNeg;
                    }
                    else
                    {
                        multiplyValYNeg *= 10 / (m_dSjIniNeg / 10 + 1);
                    }
                }
                else if ((m_dSjIniNeg >= 0) && (m_dSjIniNeg < 10))
                {
                    m_dSjIniNeg *= 10;
                    m_dSjElPlNeg *= 10;
                }
                m_dSjIniNeg = (int)(m_dSjIniNeg);
                m_dSjElPlNeg = (int)(m_dSjElPlNeg);
                if (m_dSjIniNeg - m_dSjElPlNeg < g.MeasureString(sSjIniNeg, iniFont).Height - 1)
                {
                    multiplyValYNeg *= 2;
                }

                Pen myPenChain = new Pen(Color.Red, m_nLineThickness);

                // The Sj,ini step runs from the vertical axis to the elastic rotation's x, at the
                // scaled Sj,ini times the vertical scale.
                Point pPhiSjIni = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y - m_dSjIniPos * multiplyValY));
                Point pPhiSjCustom = new Point(pPhiSjIni.X + Math.Abs(pOrigin.X - pPhiElPos.X), pPhiSjIni.Y);

                Point pPhiSjIniNeg = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y - m_dSjIniNeg * multiplyValYNeg));
                Point pPhiSjCustomNeg = new Point(pPhiSjIniNeg.X - Math.Abs(pOrigin.X - pPhiElNeg.X), pPhiSjIniNeg.Y);

                g.DrawLine(myPenChain, pPhiSjIni, pPhiSjCustom);
                g.DrawString(sSjIniPos, iniFont, BlackBrush, pPhiSjIni.X, (float)((pPhiSjIni.Y) - g.MeasureString(sSjIniPos, iniFont).Height - 1));

                g.DrawLine(myPenChain, pPhiSjCustomNeg, pPhiSjIniNeg);
                g.DrawString(sSjIniNeg, iniFont, BlackBrush, pPhiSjIniNeg.X - g.MeasureString(sSjIniNeg, iniFont).Width + 5, (float)((pPhiSjIniNeg.Y) - g.MeasureString(sSjIniNeg, iniFont).Height - 1));

                // The SjElPl step starts at the elastic rotation's x and spans the gap to the
                // plastic guide, at its own height.
                Point pPhiSjPlCustom = new Point(pPhiSjCustom.X, (int)Math.Abs(pOrigin.Y - m_dSjElPlPos * multiplyValY));
                Point pPhiSjPlIni = new Point(pPhiSjPlCustom.X + Math.Abs(pPhiPlPos.X - pPhiElPos.X), pPhiSjPlCustom.Y);

                Point pPhiSjPlCustomNeg = new Point(pPhiSjCustomNeg.X, (int)Math.Abs(pOrigin.Y - m_dSjElPlNeg * multiplyValYNeg));
                Point pPhiSjPlIniNeg = new Point(pPhiSjPlCustomNeg.X - Math.Abs(pPhiPlNeg.X - pPhiElNeg.X), pPhiSjPlCustomNeg.Y);

                g.DrawLine(myPenChain, pPhiSjPlCustom, pPhiSjPlIni);

                // When both stiffnesses scale to 0, both steps lie on the axis, so the SjElPl
                // label is lifted by two text lines instead of one.
                if ((m_dSjIniPos == 0) && (m_dSjElPlPos == 0))
                    g.DrawString(sFormat, iniFont, BlackBrush, pPhiSjPlCustom.X, pPhiSjPlCustom.Y - 2 * g.MeasureString(sFormat, iniFont).Height - 1);
                else
                    g.DrawString(sFormat, iniFont, BlackBrush, pPhiSjPlCustom.X, pPhiSjPlCustom.Y - g.MeasureString(sFormat, iniFont).Height - 1);

                g.DrawLine(myPenChain, pPhiSjPlCustomNeg, pPhiSjPlIniNeg);

                if ((m_dSjIniNeg == 0) && (m_dSjElPlNeg == 0))
                    g.DrawString(sFormatNeg, iniFont, BlackBrush, pPhiSjPlCustomNeg.X - g.MeasureString(sFormatNeg, iniFont).Width + 5, pPhiSjPlCustomNeg.Y - 2 * g.MeasureString(sFormatNeg, iniFont).Height - 1);
                else
                    g.DrawString(sFormatNeg, iniFont, BlackBrush, pPhiSjPlCustomNeg.X - g.MeasureString(sFormatNeg, iniFont).Width + 5, pPhiSjPlCustomNeg.Y - g.MeasureString(sFormatNeg, iniFont).Height - 1);

                // Beyond the plastic guide, a red segment on the axis runs halfway to the axis end
                // on each side.
                Point pPhiPlSjIni = new Point(pPhiSjPlIni.X + ((pRight.X - pPhiSjPlIni.X) / 2), pOrigin.Y);

                Point pPhiPlSjIniNeg = new Point(pPhiSjPlIniNeg.X - ((pPhiSjPlIniNeg.X - pLeft.X) / 2), pOrigin.Y);

                g.DrawLine(myPenChain, new Point(pPhiSjPlIni.X, pOrigin.Y), pPhiPlSjIni);

                g.DrawLine(myPenChain, pPhiPlSjIniNeg, new Point(pPhiSjPlIniNeg.X, pOrigin.Y));

                AdjustableArrowCap myarrow = new AdjustableArrowCap(5, 5, false);
                Pen myPenArrow = new Pen(Color.Black, m_nLineThickness);
                myPenArrow.StartCap = LineCap.Square;
                myPenArrow.CustomEndCap = myarrow;

                // 20 px arrows extend the vertical axis upward and the rotation axis rightward.
                // The stiffness title with its unit is set left of the upper arrow.
                g.DrawLine(myPenArrow, pTop, new Point(pTop.X, pTop.Y - 20));
                g.DrawString(sSuffSjElPl, boldFont, BlackBrush, pTop.X - g.MeasureString(sSuffSjElPl, boldFont).Width, pTop.Y - 20 - g.MeasureString(sSuffSjElPl, boldFont).Height);

                g.DrawLine(myPenArrow, new Point(pRight.X - 20, pRight.Y), pRight);
                g.DrawString(sPhiLabel, boldFont, BlackBrush, pRight.X + 1, pOrigin.Y + 4);

                // The design moment and load case name are written midway up the plot. They are
                // right-aligned to the axis end on the positive side and left-aligned to the left
                // axis end on the negative side.
                g.DrawString(sMEdValPos, iniFont, BlackBrush, pRight.X - (int)g.MeasureString(sMEdValPos, iniFont).Width, pTop.Y + (pOrigin.Y - pTop.Y) / 2);
                g.DrawString(sCaseNamePos, iniFont, BlackBrush, pRight.X - (int)g.MeasureString(sCaseNamePos, iniFont).Width, pTop.Y + (pOrigin.Y - pTop.Y) / 2 + (int)g.MeasureString(sCaseNamePos, iniFont).Height + 5);

                g.DrawString(sMEdValNeg, iniFont, BlackBrush, pLeft.X, pTop.Y + (pOrigin.Y - pTop.Y) / 2);
                g.DrawString(sCaseNameNeg, iniFont, BlackBrush, pLeft.X, pTop.Y + (pOrigin.Y - pTop.Y) / 2 + (int)g.MeasureString(sCaseNameNeg, iniFont).Height + 5);


                // File.Create replaces any existing file at the output path, and the bitmap is
                // encoded into it as JPEG.
                FileStream pngFileToSave = System.IO.File.Create(m_sOutputPath);
                myBmp.Save(pngFileToSave, ImageFormat.Jpeg);

                myPenArrow.Dispose();
                g.Dispose();
                myBmp.Dispose();
                pngFileToSave.Close();

            }
            catch (Exception ex)
            {
                string sMessage = ex.Message;            
            }
        }

        /// <summary>
        /// Takes string and removes the digits that follow the decimal point
        /// </summary>
        /// <param name="toFormat"></param>
        /// <param name="resultedString"></param>
        private void noDigits(string toFormat, out string resultedString)
        {
            // This keeps the text before the first '.' and drops the leading run of digits from
            // the part after it. "S = 12.34 kNm" becomes "S = 12 kNm", and text without a '.' is
            // returned unchanged.
            if (toFormat.Contains("."))
            {
                string[] sArrayTemp = toFormat.Split(new char[] { '.' });

                string s = sArrayTemp[1];
                int stringCutIndex = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    bool bNumberReached = false;
                    if ((s[i] >= '0') && (s[i] <= '9'))
                    {
                        bNumberReached = true;
                    }
                    if (!bNumberReached)
                    {
                        stringCutIndex = i;
                        break;
                    }
                }
                string sTemp;
                sTemp = s.Substring(stringCutIndex, s.Length-stringCutIndex);
                resultedString = sArrayTemp[0] + sTemp;
            }
            else
            {
                resultedString = toFormat;
            }
        }

        /// <summary>
        /// Takes string and cut everything that's after "="
        /// </summary>
        /// <param name="toFormat"></param>
        /// <param name="resultedString"></param>
        private void eFormat(string toFormat, double m_dValue, out string resultedString)
        {
            // This keeps the text before the first '=' and appends '=' with the value in the
            // current culture's 0.00e0 pattern. 0.0123 becomes 1.23e-2, and text without '=' is
            // kept whole before the appended part.
            string[] sArrayTemp = toFormat.Split(new char[] { '=' });
            string sValue =  String.Format("{0:0.00e0}", m_dValue);
            resultedString = sArrayTemp[0]+"="+ sValue;
        }

        /// <summary>
        /// Takes string and cut everything that's after "/"
        /// </summary>
        /// <param name="toFormat"></param>
        /// <param name="resultedString"></param>
        private void uMFormat(string toFormat, out string resultedString)
        {
            // This returns the text before the first '/', or the whole text if there is none.
            string[] sArrayTemp = toFormat.Split(new char[] { '/' });

            resultedString = sArrayTemp[0];
        }

        /// <summary>
        /// Method that takes only the measure unit from a string
        /// </summary>
        /// <param name="toUse">tosUse - string full of numbers and an unit of measure thats wated to be cut</param>
        /// <param name="unit">the measurement unit itself.</param>
        private void getStiffnessRotationUnit(string toUse, out string unit)
        {
            // This takes the part between the first and second '=' and returns it from its first
            // ASCII letter to the end, so "S = 1500.0 kNm/rad" gives "kNm/rad". With no letter the
            // whole part is returned. Text with no '=' makes arrTemp[1] throw, which the catch in
            // DiagramDrawing absorbs.
            int iFirstNum = 0;
            string[] arrTemp = toUse.Split(new char[] { '=' });
            string temp = arrTemp[1];
            for (int i = 0; i < temp.Length; i++)
            {
                if ((temp[i] >= 'a' && temp[i] <= 'z') || (temp[i] >= 'A' && temp[i] <= 'Z'))
                {
                    iFirstNum = i;
                    break;
                }
            }

            unit = temp.Substring(iFirstNum);
        }

    }
}
