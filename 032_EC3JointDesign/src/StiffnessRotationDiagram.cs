/*
 * Draws a joint stiffness-rotation diagram and saves it as a JPEG at the given output path. The
 * diagram has a horizontal rotation axis, a vertical stiffness axis, green lines at the elastic
 * and plastic rotations, and red steps for the initial and elastic-plastic stiffness. The
 * constructor stores the values and makes sure the output folder exists. DrawDiagram then builds
 * the labels through the small string helpers, measures them on a throwaway bitmap to size the
 * margins, and draws on the final bitmap. The sign of MEd selects whether the curve is drawn right
 * of the vertical axis (positive) or mirrored to the left. DiagramDrawing overwrites the size,
 * margin and stiffness fields, so a second call works from the values the first call left.
 */
using System;
using System.Linq;
using System.Text;
using AstSTEELAUTOMATIONLib;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.IO;
using JointDesignUtils;
using DSCROOTSCOMLib;

namespace EC3JointDesign
{
    class StiffnessRotationDiagram
    {
       private double m_dMjRd;
       private double m_dPhiEl;
       private double m_dPhiPl;
       private double m_dSj;
       private double m_dSjIni;
       private double m_dSjElPl;
       private double m_dMEd;

       private string m_sOutputPath;

       private int m_nDimX;
       private int m_nDimY;
       private int m_nLineThickness;
       private int m_nMargins;
       private int m_nMargins_Left;
       private int m_nMargins_Right;

       private string m_sCaseName;

       /// <summary>
       /// Formatter built over the units manager; every label below is produced through it, so its
       /// units match the host model's settings.
       /// </summary>
       UnitFormattableString m_UnitFormattableString;
       UnitFormattableString GenericString
       {
           get
           {
               return (m_UnitFormattableString);
           }
       }

       /// <summary>
       /// Rotations are expected in radians-like small values and stiffness and moments in the
       /// units manager's units; the values are only stored here, and all scaling happens during
       /// drawing.
       /// </summary>
       public StiffnessRotationDiagram(UnitsManager UM, string _sOutputPath, double _dMjRd, double _dPhiEl, double _dPhiPl, double _dSj,
                                double _dSjIni, double _dMEd, string _sCaseName)
       {
           m_sOutputPath = _sOutputPath;
           m_dMjRd = _dMjRd;
           m_dPhiEl = _dPhiEl;
           m_dPhiPl = _dPhiPl;
           m_dSj = _dSj;
           m_dSjIni = _dSjIni;
           m_dMEd = _dMEd;

           // Base plotting area of 400 by 400 px with 40 px top and bottom margins; the left and
           // right margins are recalculated from label widths when drawing.
           m_nDimX = 400;
           m_nDimY = 400;
           m_nMargins = 40;
           m_nMargins_Left = 40;
           m_nMargins_Right = 40;
           m_nLineThickness = 2;

           m_UnitFormattableString = new UnitFormattableString(UM);

           m_sCaseName = _sCaseName;
        
           // The folder is found by cutting the file name text out of the full path, e.g. a path
           // ending in "\out\diag.jpg" leaves "...\out\", which is created if missing so
           // File.Create later can succeed.
           string sOutPath = "";
           sOutPath = m_sOutputPath.Replace(Path.GetFileName(m_sOutputPath), "");

           if (!Directory.Exists(sOutPath))
              Directory.CreateDirectory(sOutPath);
       }

       public void DrawDiagram()
       {
           DiagramDrawing();
       }

       /// <summary>
       /// Two passes on one Graphics variable: first a 1x1 bitmap used only for measuring text,
       /// then the real bitmap sized from those measurements. Any exception, including from the
       /// string helpers, ends drawing without writing a file.
       /// </summary>
       private void DiagramDrawing()
       {
           try
           {
               System.Drawing.Font sfont1 = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
               System.Drawing.Font sfont2 = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Bold);
               System.Drawing.Bitmap bmpTemp = new System.Drawing.Bitmap(1, 1);
               System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bmpTemp);

               gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
               gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
               gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
               
               // Base dimensions are copied before the margins are added, so the axis scale below
               // is based on 400 px and not on the enlarged image.
               int nDimX = m_nDimX;
               int nDimY = m_nDimY;

               // Fills a unit object with the model's moment unit; its symbol is later stripped
               // from labels and shown once on the moment axis label.
               AstSTEELAUTOMATIONLib.IUnit unitMoment = (AstSTEELAUTOMATIONLib.IUnit)new DSCROOTSCOMLib.UnitClass();
               m_UnitFormattableString.UnitsManager.ASUnitsManager.getUnitOfMoment(unitMoment);

               StringBuilder sb = new StringBuilder(Prompts.Instance["JMomentRotationDiagram_PHI"]);
               sb.Replace("PHI", "Φ");
               // The rotation label shows Φ instead of "PHI", and eFormat replaces everything
               // after '=' with scientific notation, e.g. 0.0125 becomes "1.25e-2".
               string sSlabStiffPl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jPl"], m_dPhiPl);
               sSlabStiffPl = sSlabStiffPl.Replace("PHI", "Φ");
               eFormat(sSlabStiffPl, m_dPhiPl, out sSlabStiffPl);
               
               string sSlabStiffElas = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_PHI_jEl"], m_dPhiEl);
               sSlabStiffElas = sSlabStiffElas.Replace("PHI", "Φ");
               eFormat(sSlabStiffElas, m_dPhiEl, out sSlabStiffElas);

               // The stiffness unit is read from the formatted label before the moment symbol is
               // stripped, because getStiffnessRotationUnit takes everything from the first letter
               // after '='.
               string sSjIni = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjIni"], m_dSjIni);
               string sSUnit = "";
               getStiffnessRotationUnit(sSjIni, out sSUnit);
               
               sSjIni = sSjIni.Replace(unitMoment.getSymbol(), "");
               uMFormat(sSjIni, out sSjIni); //dimension of Sj is the same as that of moment
               noDigits(sSjIni, out sSjIni);
               string sS = GenericString.Format(Prompts.Instance["JStiffnessRotationDiagram_S"], sSUnit);

               string sMed = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_Med"], m_dMEd);
               string sCaseName = m_sCaseName;

               // Elastic-plastic stiffness is one third of the moment resistance over the plastic
               // range, e.g. MjRd 150, Φel 0.01, Φpl 0.03 gives 150/3/0.02 = 2500; equal rotations
               // give 0 instead of dividing by zero.
               if (m_dPhiPl != m_dPhiEl)
                  m_dSjElPl = m_dMjRd / 3 / (m_dPhiPl - m_dPhiEl);
               else
                  m_dSjElPl = 0;

               string sSjElPl = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_SjElPl"], m_dSjElPl);

               string sMjRD = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD"], m_dMjRd);
               sMjRD = sMjRD.Replace(unitMoment.getSymbol(), "");
               string sMjRD2 = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_MjRD2"], 2d/3*m_dMjRd);
               sMjRD2 = sMjRD2.Replace(unitMoment.getSymbol(), "");
               string sM = GenericString.Format(Prompts.Instance["JMomentRotationDiagram_M"], unitMoment.getSymbol());

               double dTextWidth = gr.MeasureString(sM, sfont2).Width;

               double dTextWidthMjRD = gr.MeasureString(sMjRD, sfont1).Width;

               double dTextWidthMjRD2 = gr.MeasureString(sMjRD2, sfont1).Width;  

               double dTextWidthSPhi = gr.MeasureString(sb.ToString(), sfont2).Width;            

               double dTextWidthPhiIni = gr.MeasureString(sSlabStiffElas, sfont1).Width;
               double dTextWidthPhiFin = gr.MeasureString(sSlabStiffPl, sfont1).Width;
                            
               double dTextWidthSjIni = gr.MeasureString(sSjIni, sfont2).Width;

               // This width is measured before the moment unit is stripped from sSjElPl, so the
               // right margin allows for the longer text.
               double dTextWidthSjElPl = gr.MeasureString(sSjElPl, sfont2).Width;

               sSjElPl = sSjElPl.Replace(unitMoment.getSymbol(), "");
               uMFormat(sSjElPl, out sSjElPl);
               noDigits(sSjElPl, out sSjElPl);

               // Left margin fits the widest text to the left of the vertical axis; right margin
               // fits the Φ axis label plus the elastic-plastic label.
               m_nMargins_Left = (int)Math.Max(dTextWidth, Math.Max(dTextWidthMjRD, dTextWidthMjRD2)) + 1;
               m_nMargins_Right = (int)dTextWidthSPhi + (int)dTextWidthSjElPl;

               // Final image is 400 px plus both margins wide and 400 + 2*40 = 480 px high.
               m_nDimX = m_nDimX + m_nMargins_Left + m_nMargins_Right;
               m_nDimY = m_nDimY + 2 * m_nMargins;

               System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(m_nDimX, m_nDimY);
               gr = System.Drawing.Graphics.FromImage(bmp);
               gr.Clear(Color.White);

               Brush blackBrush = new SolidBrush(Color.Black);

               // Origin sits mid-way across the plotting area and at half the image height;
               // pXAxis2 is the top of the vertical axis at the top margin.
               Point pOrigin = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right)/2, m_nDimY / 2);
               Point pXAxis1 = new Point(m_nMargins_Left, m_nDimY / 2);
               Point pXAxis2 = new Point(m_nMargins_Left + (m_nDimX - m_nMargins_Left - m_nMargins_Right)/2, m_nMargins);
               Point pXAxis3 = new Point(m_nDimX - m_nMargins_Right, m_nDimY / 2);

               Point pYAxis2 = new Point(pXAxis2.X, pOrigin.Y + 40);

               // Integer division, so with the 400 px base one scaled unit is 2 px on each axis.
               double dXUnit = nDimX / 200;
               double dYUnit = nDimY / 200;

               Pen pGreenArrow = new Pen(System.Drawing.Color.Lime, m_nLineThickness / 2);
               // The vertical axis starts 40 px below the origin, so it extends slightly below the
               // horizontal axis.
               gr.DrawLine(pGreenArrow, pYAxis2, pXAxis2);

               gr.DrawLine(pGreenArrow, pXAxis1, pXAxis3);

               int nTemp1 = (int)(m_dPhiEl * 10000);
               int nTemp2 = (int)(m_dPhiPl * 10000);


               if (nTemp2 > 9999)
               {
                   nTemp2 = nTemp2 / 1000;
                   nTemp1 = nTemp1 / 1000;
               }
               else if (nTemp2 > 999)
               {
                   nTemp2 = nTemp2 / 100;
                   nTemp1 = nTemp1 / 100;
               }
               else if (nTemp2 > 99)
               {
                   nTemp2 = nTemp2 / 10;
                   nTemp1 = nTemp1 / 10;
               }

               else if (nTemp2 >= 0 && nTemp2 < 10)

               {
                   nTemp2 = (int)(m_dPhiPl * 100000);
                   nTemp1 = (int)(m_dPhiEl * 100000);
               }
               int nTextDeltaSlab = (int)(gr.MeasureString(sSlabStiffElas, sfont1).Width - (dXUnit * nTemp2 - dXUnit * nTemp1));

               if (nTextDeltaSlab < 0)
                   nTextDeltaSlab = 8;

               else
                   nTextDeltaSlab = nTextDeltaSlab + 8;


                   // Fin points lie right of the origin for positive MEd, Ini points mirror them
                   // to the left; Math.Abs keeps X from going negative.
                   Point pXStiff1FinSuport = new Point((int)(Math.Abs(pOrigin.X + dXUnit * nTemp1)), pOrigin.Y);
                   Point pXStiff2FinSuport = new Point((int)(Math.Abs(pOrigin.X + dXUnit * nTemp2)), pOrigin.Y);

                   Point pXStiff1IniSuport = new Point((int)(Math.Abs(pOrigin.X - dXUnit * nTemp1)), pOrigin.Y);
                   Point pXStiff2IniSuport = new Point((int)(Math.Abs(pOrigin.X - dXUnit * nTemp2)), pOrigin.Y);

                   // On the right side the two rotation labels start at their lines and stack one
                   // text height apart below the axis. On the left side they are right-aligned to
                   // their lines.
                   if (m_dMEd > 0)
                   {
                       gr.DrawLine(pGreenArrow, new Point(pXStiff1FinSuport.X, pOrigin.Y), new Point(pXStiff1FinSuport.X, pXAxis2.Y));
                       gr.DrawLine(pGreenArrow, new Point(pXStiff2FinSuport.X, pOrigin.Y), new Point(pXStiff2FinSuport.X, pXAxis2.Y));

                       gr.DrawString(sSlabStiffElas, sfont1, blackBrush, pXStiff1FinSuport.X, pOrigin.Y + 4);
                       gr.DrawString(sSlabStiffPl, sfont1, blackBrush, pXStiff2FinSuport.X, pOrigin.Y + 4 + (int)gr.MeasureString(sSlabStiffElas, sfont1).Height);
                   }
                   else
                   {
                       gr.DrawLine(pGreenArrow, new Point(pXStiff1IniSuport.X, pOrigin.Y), new Point(pXStiff1IniSuport.X, pXAxis2.Y));
                       gr.DrawLine(pGreenArrow, new Point(pXStiff2IniSuport.X, pOrigin.Y), new Point(pXStiff2IniSuport.X, pXAxis2.Y));

                       gr.DrawString(sSlabStiffElas, sfont1, blackBrush, pXStiff1IniSuport.X - (int)dTextWidthPhiIni + 4, pOrigin.Y + 4);
                       gr.DrawString(sSlabStiffPl, sfont1, blackBrush, pXStiff2IniSuport.X - (int)dTextWidthPhiFin + 4, pOrigin.Y + (int)gr.MeasureString(sSlabStiffElas, sfont1).Height + 4);
                   }
                   
            // Stiffness values are reduced by one shared factor into a small integer range to give
            // pixel heights, keeping their ratio. This first test is not part of the else chain,
            // so 250000 is divided by 10000 to 25 and then skips the others; 12000 with 2500 falls
            // into the next branch and gives 12 and 2.
            if (m_dSjIni > 99999)
            {
                m_dSjIni = (int)m_dSjIni / 10000;
                m_dSjElPl = (int)m_dSjElPl / 10000;
            }
            if (m_dSjIni > 9999)
            {
                m_dSjIni = (int)m_dSjIni / 1000;
                m_dSjElPl = (int)m_dSjElPl / 1000;
            }
            else if (m_dSjIni > 999)
            {
                m_dSjIni = (int)m_dSjIni / 100;
                m_dSjElPl = (int)m_dSjElPl / 100;
            }

            else if (m_dSjIni > 99)
            {
                m_dSjIni = (int)m_dSjIni / 10;
                m_dSjElPl = (int)m_dSjElPl / 10;

                // For 100..999 the value becomes 10..99 and the vertical scale grows as it
                // shrinks. For example, 50 gives 10/6, which truncates to 1, so dYUnit = 2 + 6/2 =
                // 5; 20 gives 10/3, not 1, so dYUnit = 2 * 3.33 ≈ 6.67.
                if ((int)(10 / (m_dSjIni/10 + 1)) == 1)
                   dYUnit = dYUnit + (m_dSjIni/10 + 1) / dYUnit;
                else
                    dYUnit = dYUnit * (10 / (m_dSjIni/10 + 1));
            }
            else if (m_dSjIni >= 0 && m_dSjIni < 10)
            {
                m_dSjIni = m_dSjIni * 10;
                m_dSjElPl = m_dSjElPl * 10;
            }

            // Heights are truncated to whole units, so stiffness below one unit after scaling
            // draws on the axis.
            m_dSjIni = (int)m_dSjIni;
            m_dSjElPl = (int)m_dSjElPl;

            // When the two steps are closer in units than a label's height, the vertical scale is
            // doubled so the stiffness labels do not sit on each other.
            if (m_dSjIni - m_dSjElPl < gr.MeasureString(sSjIni, sfont1).Height - 1)
                dYUnit = dYUnit * 2;

            Pen pRedArrow = new Pen(System.Drawing.Color.Red, m_nLineThickness);

            // The initial-stiffness step runs level from the vertical axis to the Φel line; the
            // Reverse points mirror it to the left.
            Point pSSlabIni1 = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y - m_dSjIni * dYUnit));
            Point pSSlabIni2 = new Point(pSSlabIni1.X + Math.Abs(pOrigin.X - pXStiff1FinSuport.X), pSSlabIni1.Y);

            Point pSSlabIniReverse1 = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y - m_dSjIni * dYUnit));
            Point pSSlabIniReverse2 = new Point(pSSlabIniReverse1.X - Math.Abs(pOrigin.X - pXStiff1FinSuport.X), pSSlabIniReverse1.Y);

            if (m_dMEd>0)
            {
                gr.DrawLine(pRedArrow, pSSlabIni1, pSSlabIni2);
                // The label sits just above its step, starting at the vertical axis; on the left
                // it is right-aligned to the axis with a 5 px overhang.
                gr.DrawString(sSjIni, sfont1, blackBrush, pSSlabIni1.X, pSSlabIni1.Y - gr.MeasureString(sSjIni, sfont1).Height - 1);
         
            }

            else
            {
            gr.DrawLine(pRedArrow, pSSlabIniReverse2, pSSlabIniReverse1);     

            gr.DrawString(sSjIni, sfont1, blackBrush, pSSlabIniReverse1.X -gr.MeasureString(sSjIni,sfont1).Width + 5, pSSlabIniReverse1.Y - gr.MeasureString(sSjIni, sfont1).Height - 1);
            }
       

            // The elastic-plastic step starts where the initial step ends and spans from the Φel
            // line to the Φpl line at its own height.
            Point pSSlabElPl1 = new Point(pSSlabIni2.X, (int)Math.Abs(pOrigin.Y - m_dSjElPl * dYUnit));
            Point pSSlabElPl2 = new Point(pSSlabElPl1.X + Math.Abs(pXStiff2FinSuport.X - pXStiff1FinSuport.X), pSSlabElPl1.Y);

            Point pSSlabElPl1Reverse = new Point(pSSlabIniReverse2.X, (int)Math.Abs(pOrigin.Y - m_dSjElPl * dYUnit));
            Point pSSlabElPl2Reverse = new Point(pSSlabElPl1Reverse.X - Math.Abs(pXStiff2IniSuport.X - pXStiff1IniSuport.X), pSSlabElPl1Reverse.Y);

            if (m_dMEd > 0)
            {
                float x = pSSlabElPl1.X;
                // Only when both steps are at the same height can their labels collide; the second
                // label is then pushed right past the first one plus 5 px.
                if (IsOverlap(pSSlabIni1, pSSlabElPl1, gr, sfont1, sSjIni, sSjElPl, true))
                {
                    x = pSSlabIni1.X + gr.MeasureString(sSjIni, sfont1).Width + 5;
                }
                gr.DrawLine(pRedArrow, pSSlabElPl1, pSSlabElPl2);
                // Both truncated heights are zero when both steps lie on the axis, so this label
                // is lifted two text heights to clear the Sj,ini label above the same line.
                if (m_dSjIni == 0 && m_dSjElPl == 0)
                {
                    gr.DrawString(sSjElPl, sfont1, blackBrush, x, pSSlabElPl1.Y - 2 * gr.MeasureString(sSjElPl, sfont1).Height - 1);
                }
                else
                {
                    gr.DrawString(sSjElPl, sfont1, blackBrush, x, pSSlabElPl1.Y - gr.MeasureString(sSjElPl, sfont1).Height - 1);
                }
            }

            else
            {
                float x = pSSlabElPl1Reverse.X - gr.MeasureString(sSjElPl, sfont1).Width + 5;
                if (IsOverlap(pSSlabIniReverse1, pSSlabElPl1Reverse, gr, sfont1, sSjIni, sSjElPl, false))
                {
                    // On the left the elastic-plastic label is moved left by its own width beyond
                    // where the Sj,ini label starts.
                    x = pSSlabIniReverse1.X - gr.MeasureString(sSjIni, sfont1).Width + 5 - gr.MeasureString(sSjElPl, sfont1).Width;
                }
                gr.DrawLine(pRedArrow, pSSlabElPl2Reverse, pSSlabElPl1Reverse);
                if (m_dSjIni == 0 && m_dSjElPl == 0)
                {
                    gr.DrawString(sSjElPl, sfont1, blackBrush, x, pSSlabElPl1Reverse.Y - 2 * gr.MeasureString(sSjElPl, sfont1).Height - 1);
                }
                else
                {
                    gr.DrawString(sSjElPl, sfont1, blackBrush, x, pSSlabElPl1Reverse.Y - gr.MeasureString(sSjElPl, sfont1).Height - 1);
                }
            }
               
                   // After Φpl the curve returns to the rotation axis and runs half-way to the
                   // axis end; the left variant runs from half-way between the axis start and the
                   // step's end.
                   Point pSJElPl = new Point(pSSlabElPl2.X + (pXAxis3.X - pSSlabElPl2.X) / 2, pOrigin.Y);
                   Point pSJElPlFin = new Point(pSSlabElPl2Reverse.X - (pSSlabElPl2Reverse.X - pXAxis1.X)/2, pOrigin.Y);

                   if (m_dMEd > 0)
                   {
                       gr.DrawLine(pRedArrow, new Point(pSSlabElPl2.X, pOrigin.Y), pSJElPl);
                   }

                   else
                   {
                       gr.DrawLine(pRedArrow, pSJElPlFin, new Point(pSSlabElPl2Reverse.X, pOrigin.Y));

                   }
                   // Unfilled 5x5 arrowheads finish both axes, each 20 px long; the stiffness unit
                   // label sits left of the top arrow and the Φ label right of the axis end.
                   System.Drawing.Drawing2D.AdjustableArrowCap lineCap = new System.Drawing.Drawing2D.AdjustableArrowCap(5, 5, false);

                   Pen pThickBlackLine = new Pen(System.Drawing.Color.Black, m_nLineThickness);
                   pThickBlackLine.StartCap = System.Drawing.Drawing2D.LineCap.Square;
                   pThickBlackLine.CustomEndCap = lineCap;

                   gr.DrawLine(pThickBlackLine, pXAxis2, new Point(pXAxis2.X, pXAxis2.Y - 20));
                   gr.DrawString(sS, sfont2, blackBrush, pXAxis2.X - gr.MeasureString(sS, sfont2).Width, pXAxis2.Y - 20 - gr.MeasureString(sS, sfont2).Height);

                   gr.DrawLine(pThickBlackLine, new Point(pXAxis3.X - 20, pXAxis3.Y), pXAxis3);
                   gr.DrawString(sb.ToString(), sfont2, blackBrush, pXAxis3.X + 1, pOrigin.Y + 4);

                   double nDimY1 = nDimY / 200;

                   int nTemp3 = (int) m_dMjRd;
                   int nTemp4 = (int)(2d / 3 * m_dMjRd);
                                     
                   if (nTemp3 > 9999)
                   {
                       nTemp3 = nTemp3 / 1000;
                       nTemp4 = nTemp4 / 1000;
                   }
                   else if (nTemp3 > 999)
                   {
                       nTemp3 = nTemp3 / 100;
                       nTemp4 = nTemp4 / 100;
                   }
                   else if (nTemp3 > 99)
                   {
                       nTemp3 = nTemp3 / 10;
                       nTemp4 = nTemp4 / 10;

                       if (10 / (nTemp3 / 10 + 1) == 1)
                           nDimY1 = nDimY1 + (nTemp3 / 10 + 1) / nDimY1;
                       else
                           nDimY1 = nDimY1 * (10 / (nTemp3/10 + 1));
                   }
                   else if (nTemp3 >= 0 && nTemp3 < 10)
                   {
                        nTemp3 = nTemp3 * 10;
                        nTemp4 = nTemp4 * 10;
                   }

                   Point pYMjRD = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y - nTemp3 * nDimY1));
                   Point pYMjRD1 = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y - nTemp4 * nDimY1));

                   Point pYMjRDFin = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y + nTemp3 * nDimY1));
                   Point pYMjRDFin1 = new Point(pOrigin.X, (int)Math.Abs(pOrigin.Y + nTemp4 * nDimY1));

                   int nMoveTop;
                   int nMoveBot;

                   if (m_dMEd > 0 )
                   {
               
                       if (m_dMjRd != 0)
                       {
                           nMoveTop = (int)( (pOrigin.Y- pYMjRD.Y) * Math.Abs(m_dMEd) / m_dMjRd);
                           nMoveBot = (int)( (pYMjRDFin.Y- pOrigin.Y) * Math.Abs(m_dMEd) / m_dMjRd);
                       }
                       else
                       {
                           
                           nMoveTop = pOrigin.Y - pYMjRD.Y;
                           nMoveBot = pOrigin.Y + pYMjRD.Y;
                       }

                       Point pYMjRDTop = new Point(pOrigin.X, pOrigin.Y - nMoveTop);
                       Point pYMjRDTopFin = new Point(pXAxis3.X, pOrigin.Y - nMoveTop);

                       Point pYMjRDBot = new Point(pXAxis1.X, pOrigin.Y + nMoveBot);
                       Point pYMjRDBotFin = new Point(pOrigin.X, pOrigin.Y + nMoveBot);

                       // The MEd value and case name are right-aligned to the axis end for
                       // positive MEd and left-aligned at the axis start otherwise. They sit
                       // half-way between the top margin and the origin, with the case name one
                       // text height plus 5 px lower.
                       gr.DrawString(sMed, sfont1, blackBrush, pXAxis3.X - (int)gr.MeasureString(sMed, sfont1).Width, pXAxis2.Y + (pOrigin.Y - pXAxis2.Y) / 2);
                       gr.DrawString(sCaseName, sfont1, blackBrush, pXAxis3.X - (int)gr.MeasureString(sCaseName, sfont1).Width, pXAxis2.Y + (pOrigin.Y - pXAxis2.Y) / 2 + (int)gr.MeasureString(sCaseName, sfont1).Height + 5);
                   }
                   else
                   {
                       gr.DrawString(sMed, sfont1, blackBrush, pXAxis1.X, pXAxis2.Y + (pOrigin.Y - pXAxis2.Y) / 2);
                       gr.DrawString(sCaseName, sfont1, blackBrush, pXAxis1.X, pXAxis2.Y + (pOrigin.Y - pXAxis2.Y) / 2 + (int)gr.MeasureString(sCaseName, sfont1).Height + 5);
                   }

                   // Creates or overwrites the file at the output path, writes the bitmap as JPEG,
                   // then releases the pen, graphics and bitmap before closing the stream.
                   FileStream outStream = File.Create(m_sOutputPath);
                   bmp.Save(outStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                   pThickBlackLine.Dispose();
                   gr.Dispose();
                   bmp.Dispose();
                   outStream.Close();
               }

           
            catch (System.Exception exc)
            {
                // The message is only stored in a local, so a failure leaves no image and gives
                // the caller no error.
                string strExc = exc.Message;
            }
        }

        /// <summary>
        /// Removes the decimal digits after the first '.', keeping whatever text follows them, e.g.
        /// "1234.56 kNm" becomes "1234 kNm"; text without a '.' is returned unchanged. Anything
        /// after a second '.' is dropped.
        /// </summary>
        private void noDigits(string toFormat, out string resultedString)
        {
            if (toFormat.Contains(".")) 
            {
               
                string[] toFormatSplit = toFormat.Split('.');
                string toCheckDigits = toFormatSplit[1];
                int start = 0;
                string resultedDigits;


                for (int i = 0; i < toCheckDigits.Length; i++)
                {
                    bool isDigit = false;
                    if (toCheckDigits[i] >= '0' && toCheckDigits[i] <= '9')
                    {
                        isDigit = true;

                    }
                    if (!isDigit)
                    {
                        // The first non-digit marks where the unit or trailing text begins.
                        start = i;
                        break;
                    }

                }
                resultedDigits = toCheckDigits.Substring(start, toCheckDigits.Length - start);
                resultedString = toFormatSplit[0] + resultedDigits;
            }
            else
            {
                resultedString = toFormat;

            }
        }

        /// <summary>
        /// Keeps the text up to the first '=' and appends the value in two-decimal scientific
        /// notation; text after any later '=' is lost.
        /// </summary>
        private void eFormat (string toFormat, double m_dValue, out string resultedString)
        {

            string[] toFormatSplit = toFormat.Split('=');
            string mValueString = (string.Format("{0:0.00e0}", m_dValue));
            resultedString = toFormatSplit[0] + "=" + mValueString;

        }

        /// <summary>
        /// Keeps only the text before the first '/', which cuts a per-rotation unit off a stiffness
        /// label.
        /// </summary>
        private void uMFormat(string toFormat, out string resultedString)
        {
            string[] toFormatSplit = toFormat.Split('/');
            resultedString = toFormatSplit[0];
        }


        /// <summary>
        /// Returns the text after the first '=' from its first ASCII letter onward, e.g. " 1234.5
        /// kNm/rad" gives "kNm/rad"; with no letter the whole right-hand part is returned. The
        /// input must contain '=', otherwise indexing the split throws.
        /// </summary>
        private void getStiffnessRotationUnit(string toUse, out string unit)
        {
            int start = 0;
            string[] toFormatSplit = toUse.Split('=');
            string toGetUnitFrom = toFormatSplit[1];


            for (int i = 0; i < toGetUnitFrom.Length; i++)
            {
               
                if  (toGetUnitFrom[i] >= 'a' && toGetUnitFrom[i] <= 'z' || toGetUnitFrom[i] >= 'A' && toGetUnitFrom[i] <= 'Z')
                    {
                    start = i;
                    break;
                    }
               
            }
            unit = toGetUnitFrom.Substring(start);
        }

        /// <summary>
        /// Tests whether two labels drawn at p1 and p2 would overlap horizontally; labels at
        /// different heights are never treated as overlapping.
        /// </summary>
        private bool IsOverlap(Point p1, Point p2, Graphics gr, Font font, string text1, string text2, bool bPos)
        {
            bool overlap = false;
            if (p1.Y == p2.Y)
            {
                float start1 = 0;
                float start2 = 0;
                float end1 = 0;
                float end2 = 0;
                // For bPos each label starts at its point and extends by its width plus 5 px.
                // Otherwise it is right-aligned to its point as drawn on the left side, and its
                // span is widened by the same 5 px.
                if (bPos)
                {
                    start1 = p1.X;
                    end1 = p1.X + gr.MeasureString(text1, font).Width + 5;
                    start2 = p2.X;
                    end2 = p2.X + gr.MeasureString(text2, font).Width + 5;
                }
                else
                {
                    start1 = p1.X - gr.MeasureString(text1, font).Width + 5;
                    end1 = start1 + gr.MeasureString(text1, font).Width + 5;
                    start2 = p2.X - gr.MeasureString(text2, font).Width + 5;
                    end2 = start2 + gr.MeasureString(text2, font).Width + 5;
                }
                // Overlap means either end of the second span falls strictly inside the first. A
                // second span that wholly contains the first, or touches it only at its ends, is
                // not counted.
                if ((start1 < start2 && start2 < end1) || (start1 < end2 && end2 < end1))
                {
                    overlap = true;
                }
            }
            return overlap;
        }
    }
}
