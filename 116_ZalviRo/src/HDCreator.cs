/*
 * Lays out bent-bar bolts around an origin as Advance Steel PolyBeam objects, in a rectangular
 * grid, a circle or a three-bolt triangle, and records each bar with its insertion point and
 * curves for later plane queries. Callers set state in order: the constructor fixes the bolt type
 * and origin, SetInsertVectors builds the axes, SetOffset and Rotation_Rad move or turn them, and
 * SetSpacing gives counts and spacing. SetCageShape then sizes the per-bolt direction table from
 * those counts, and CageBoltArranger fills that table from the shape and axes. Create dispatches
 * on shape and type to one cage builder, which places points and calls a per-type bar builder that
 * turns the shared dimensions into a polyline through PolylineFunc. Afterwards the base-plate
 * planes from BasePlateThickness are handed to every recorded group, and GetUpperPoints,
 * GetLowerPoints and GetPointsAtOffset intersect the recorded curves with planes normal to the
 * cage Z axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using ASD = Autodesk.AdvanceSteel.Geometry;
using ASRTL = Autodesk.AdvanceSteel.DotNetRoots.RunTimeLayer;
using src = Autodesk.AdvanceSteel.Modelling.PolyBeam;
using as_bolts = Autodesk.AdvanceSteel.Connection;
using ASC3D = Autodesk.AdvanceSteel.Geometry.Curve3d;
using as_filer = Autodesk.AdvanceSteel.CADAccess.FilerObject;
using ASP3D = Autodesk.AdvanceSteel.Geometry.Point3d;
using ASV3D = Autodesk.AdvanceSteel.Geometry.Vector3d;
using ASMATRIX = Autodesk.AdvanceSteel.Geometry.Matrix3d;  

namespace ZalviRo
{
    /// <summary>
    /// Keeps every input in fields and appends to p_CreatedBolts, m_lBoltCurves,
    /// m_lstRotationVectors and m_ArrangerAngles without ever clearing them, so a second Create or
    /// a second SetCageShape on the same instance adds to what the first left behind.
    /// </summary>
    public class HDCreator
    {
        /// <summary>
        /// One BoltGroup per bar built, in creation order, each holding the bar, its insertion
        /// point and its polyline curves; get_CreatedBoltGroupCurves reads them for the plane
        /// queries and Create gives each the base-plate planes.
        /// </summary>
        public List<BoltGroup> p_CreatedBolts;
        /// <summary>
        /// Chosen once by the constructor; Create and the cage builders switch on it to pick the
        /// bar builder, and get_CreatedBoltGroupCurves uses it to filter circular U bars.
        /// </summary>
        Enums.eHDCreateType m_eCreateType;  //(I,J or U Type)
        /// <summary>
        /// Every curve returned by the bar builders, appended in creation order across all bars.
        /// </summary>
        List<ASC3D> m_lBoltCurves;
        Enums.eHDProjectionType m_eProjType;

        //Values and Flags -----------------------------------------------------------

        #region Inputs 
        ASP3D m_ptOrigin;                               //Origin of the HD Bolts
        /// <summary>
        /// Rebuilt from the current origin and axes by both SetInsertVectors overloads and by
        /// SetOffset, and turned in place by Rotation_Rad; HDCageOrigin reads its origin.
        /// </summary>
        ASMATRIX m_matInsertMatrix;                      //Coordinates of the bolts (uses BP 'Z' vector or inv to Beam 'Z' vector)
        /// <summary>
        /// Axes every layout step uses: X and Y place grid and triangle points, Z is the normal of
        /// all query planes and the rotation axis for circular directions, and X is the default bar
        /// direction when no direction vector is given.
        /// </summary>
        ASV3D m_vXvector, m_vYvector, m_vZvector;       //Vectors of the JHD, used as insert and/or rotation of the HD bolts
        double m_dRotationRad;                          //Angle of rotation to apply
        /// <summary>
        /// Filled only by CreateIJCageCirc, one entry per bar in the order the bars are made, and
        /// read through the CirRotationVec indexer.
        /// </summary>
        List<ASV3D> m_lstRotationVectors;               //Rotational vector of circular type created bolts

        Enums.eCageShape m_eCageShape;                  //Rectangular, Circular or Triangular bolt cage
        Enums.eCageBoltArranger m_eCageArranger;        //Determines the direction of the J+ and U leg
        /// <summary>
        /// Per-bolt direction table indexed [i][j] like the grid loops: SetCageShape creates the
        /// rows with placeholder vectors and CageBoltArranger overwrites them. Rectangular gives
        /// m_iXCount rows of m_iYCount, circular one row of m_iXCount, triangular a row of one and
        /// a row of two.
        /// </summary>
        List<List<ASV3D>> m_ArrangerAngles;             //Cartesian layout of the bolts
        /// <summary>
        /// Both plate planes are built only in the BasePlateThickness setter.
        /// </summary>
        ASD.Plane m_pTopOfBP;                           //Top plane of the base plate
        ASD.Plane m_pBtmOfBP;                           //Botttom Plane of the base plate
        /// <summary>
        /// A bolt counts as inner only when its row and column index are both strictly between the
        /// first and last, so with this flag a 3 by 3 grid drops only its centre bolt.
        /// </summary>
        bool m_bIgnoreInnerBolts;                       //Flag to only create the bolts which form the cage
        /// <summary>
        /// Passed to the U, J, flat J and round J polyline builders; for circular U cages it also
        /// decides whether plane queries see every curve or only the outer straights.
        /// </summary>
        bool m_bFlipCircularBoltVector;                 //Flag to align the J+ to the inside of the circle

        double m_dXOffset, m_dYOffset;                  //Global offset of the cage from the Origin Point
        double m_dXSpace, m_dYSpace;                    //The inter-bolt spacing in X or Y, also serve as radius for round
        /// <summary>
        /// For circular cages m_iXCount is the number of bolts around the circle, giving an angle
        /// step of 360/m_iXCount degrees, and m_iYCount is not read by the circular path.
        /// </summary>
        int m_iXCount, m_iYCount;                       //Number of bolts in X or Y direction, also serve as angle for circular
        /// <summary>
        /// Setting this needs the origin and Z axis already in place, since both plate planes are
        /// built from them at that moment; later changes to origin or axes by SetOffset or
        /// Rotation_Rad do not move the planes.
        /// </summary>
        public double BasePlateThickness                //BP Thickness typically is used only 
        {
            get { return m_dBasePlateThickness; }
            set
            {
                m_dBasePlateThickness = value;
                // Top plane lies the thickness along Z from the origin, e.g. 25 above it for a
                // thickness of 25; the bottom plane passes through the origin itself; both share
                // the Z normal.
                m_pTopOfBP = new ASD.Plane(Geometry.GetPointInDirection(m_ptOrigin, m_vZvector, m_dBasePlateThickness), m_vZvector);
                m_pBtmOfBP = new ASD.Plane(m_ptOrigin, m_vZvector);
            }
        }
        #endregion

        #region Properties -----------------------------------------------------------
        /// <summary>
        /// Copied into BoltValues.Radius for every bar type.
        /// </summary>
        double m_dRadius;                               //Used by both U and J, if J it is the vertical distance
        double m_dLegExtension;                         //Used only by J Bolts
        /// <summary>
        /// Copied into BoltValues.Projection for every bar type, as m_dEmbedment is into
        /// BoltValues.Embedment.
        /// </summary>
        double m_dProjection;                           //Dictates the height of the U or J vs the height of the BP
        /// <summary>
        /// Becomes BoltValues.JReturn only for flat J bars.
        /// </summary>
        double m_dProjection3;                          //For future extension of the Flat J type HD        
        double m_dGroutThickness;                       //Possible future extension not currently used
        double m_dEmbedment;                            //Embedment in the foundation
        double m_dBasePlateThickness;                   //Thickness of the baseplate, used for contact computation
        /// <summary>
        /// The profile goes to each PolyBeam constructor and the material is assigned to each bar;
        /// Material has only a setter.
        /// </summary>
        string m_sBarProfile, m_sBarMaterial;           //Current bar profiled being used and its material
        /// <summary>
        /// Assigned as the Note of every bar built.
        /// </summary>
        string m_sThreadNoteGeneral;                    //For ASAdmin
        string m_sThreadNoteInter;                      //For ASAdmin


        //Inputs
        public double Rotation_Rad
        {
            // Turns the current insert matrix about its own Z axis by the value in radians, so
            // each set adds to any earlier turn; the matrix must already exist from
            // SetInsertVectors.
            set
            {
                m_dRotationRad = value;
                m_matInsertMatrix = Geometry.RotateAroundAxisByValue(m_matInsertMatrix,
                                                                        Geometry.GetMatrixComponent(m_matInsertMatrix, Geometry.norvalin_eMatrixVectors.norvalin_ZVector),
                                                                        m_dRotationRad);
                // Overwriting m_ptOrigin and the axes here is what lets arrangers, offsets and
                // point placement follow the rotation; the plate planes are not rebuilt.
                m_matInsertMatrix.GetCoordSystem(out m_ptOrigin, out m_vXvector, out m_vYvector, out m_vZvector);

            }
        }
        /// <summary>
        /// Records the shape and appends placeholder rows to m_ArrangerAngles sized from the
        /// current counts, so SetSpacing has to come first and CageBoltArranger after; an unlisted
        /// shape returns with the table untouched.
        /// </summary>
        public Enums.eCageShape SetCageShape
        {
            set
            {
                m_eCageShape = value;
                switch (m_eCageShape)
                {
                    case Enums.eCageShape.CageRectangular:
                        List<ASV3D> tmpList=null;
                        // One row per X index, each holding m_iYCount placeholders; e.g. counts 3
                        // and 2 give three rows of two.
                        for (int i = 0; i <= m_iXCount - 1; i++) //X
                        {
                            for (int j = 0; j <= m_iYCount - 1; j++)//Y
                            {
                                // A fresh list starts whenever j is 0, so each row is its own
                                // list.
                                if (j == 0)
                                {
                                    tmpList = new List<ASV3D>();
                                    tmpList.Add(new ASV3D());
                                }
                                else
                                    tmpList.Add(new ASV3D());
                            }
                            m_ArrangerAngles.Add(tmpList);
                        }
                        break;
                    case Enums.eCageShape.CageCircular:
                        List<ASV3D> tmpList2=null;
                        // Runs once: the circle is a single row of m_iXCount entries, matching
                        // m_ArrangerAngles[0][i] in the arranger and the circular builder.
                        for (int j = 0; j <= 0; j++)//Y
                        {
                            for (int i = 0; i <= m_iXCount - 1; i++) //X                            
                            {
                                if (i == 0)
                                {
                                    tmpList2 = new List<ASV3D>();
                                    tmpList2.Add(new ASV3D());
                                }
                                else
                                    tmpList2.Add(new ASV3D());
                            }
                            m_ArrangerAngles.Add(tmpList2);
                        }
                        break;
                    case Enums.eCageShape.CageTriangular:                        
                        List<ASV3D> tmpList3=null;

                        // Fixed layout independent of the counts: row 0 holds the one bolt on the
                        // +Y side and row 1 the two bolts on the -Y side, the indexes
                        // CreateIJCageTri reads.
                        tmpList3 = new List<ASV3D>();
                        tmpList3.Add(new ASV3D());                        
                        m_ArrangerAngles.Add(tmpList3);

                        tmpList3 = null;
                        tmpList3 = new List<ASV3D>();
                        tmpList3.Add(new ASV3D());
                        tmpList3.Add(new ASV3D());
                        m_ArrangerAngles.Add(tmpList3);                        
                        break;
                    default:
                        return;
                }
            }
        }
        public bool IgnoreInnerBolts
        {
            get
            {
                return m_bIgnoreInnerBolts;
            }
            set
            {
                m_bIgnoreInnerBolts = value;
            }
        }
        public double LegExtension
        {
            get
            {
                return m_dLegExtension;
            }
            set
            {
                m_dLegExtension = value;
            }
        }
        public double ProjectionFromUBP
        {
            get
            {
                return m_dProjection;
            }
            set
            {
                m_dProjection = value;
            }
        }
        public double ProjectionOnFlatJ
        {
            get
            {
                return m_dProjection3;
            }
            set
            {
                m_dProjection3 = value;
            }
        }
        public double GroutThickness
        {
            get
            {
                return m_dGroutThickness;
            }
            set
            {
                m_dGroutThickness = value;
            }
        }
        //Properties
        public double Radius
        {
            get
            {
                return m_dRadius;
            }
            set
            {
                m_dRadius = value;
            }
        }
        public double EmbedmentFromUBP
        {
            get
            {
                return m_dEmbedment;
            }
            set
            {
                m_dEmbedment = value;
            }
        }
        public string BarProfile
        {
            get
            {
                return m_sBarProfile;
            }
            set
            {
                m_sBarProfile = value;
            }
        }
        public string Material
        {
           
            set
            {
                m_sBarMaterial = value;
            }
        }
        public bool FlipCircularBoltVector
        {
            get
            {
                return m_bFlipCircularBoltVector;
            }
            set
            {
                m_bFlipCircularBoltVector = value;
            }
        }
        #endregion

        /// <summary>
        /// Fills m_ArrangerAngles from the chosen arrangement using the current axes and shape, so
        /// it must follow SetCageShape and SetInsertVectors; for rectangular and triangular shapes
        /// an unlisted arrangement, such as None, returns leaving the placeholders in place.
        /// </summary>
        public Enums.eCageBoltArranger CageBoltArranger
        {
            set
            {
                m_eCageArranger = value;
                switch (m_eCageShape)
                {
                    case Enums.eCageShape.CageRectangular:
                        switch (m_eCageArranger)
                        {
                            case Enums.eCageBoltArranger.Left:
                                // Rectangular Left points every bolt along -X and Right along +X;
                                // the triangular branch below maps Left and Right the other way
                                // round.
                                AdjustArrangerListBySingleVector(Geometry.GetVectorInverse(m_vXvector));
                                break;
                            case Enums.eCageBoltArranger.Right:
                                AdjustArrangerListBySingleVector(m_vXvector);
                                break;
                            // The Out_ arrangements split the table in halves: OppA along each
                            // row's Y index, OppB along the X rows; the _Opp forms pass the
                            // inverse vector.
                            case Enums.eCageBoltArranger.Out_Horizontal:
                                AdjustArrangerListBySingleVectorOppA(m_vYvector);
                                break;
                            case Enums.eCageBoltArranger.Out_Vertical:
                                AdjustArrangerListBySingleVectorOppB(m_vXvector);
                                break;
                            case Enums.eCageBoltArranger.Out_Horizontal_Opp:
                                AdjustArrangerListBySingleVectorOppA(Geometry.GetVectorInverse(m_vYvector));
                                break;
                            case Enums.eCageBoltArranger.Out_Vertical_Opp:
                                AdjustArrangerListBySingleVectorOppB(Geometry.GetVectorInverse(m_vXvector));
                                break;
                            case Enums.eCageBoltArranger.Outwards_Top:
                                AdjustArrangerListByVectorSide(m_vYvector, Geometry.GetVectorInverse(m_vXvector), true);
                                break;
                            case Enums.eCageBoltArranger.Outwards_Side:
                                AdjustArrangerListByVectorSide(m_vYvector, Geometry.GetVectorInverse(m_vXvector), false);
                                break;
                            case Enums.eCageBoltArranger.Corners:
                                AdjustArrangerListByCorners(m_vYvector, Geometry.GetVectorInverse(m_vXvector));
                                break;
                            default:
                                return;
                        }
                        break;
                    case Enums.eCageShape.CageCircular:
                        // The arrangement value is not consulted for circles: every setter call
                        // rewrites the ring. The step is 360 over the count, e.g. 6 bolts give 60
                        // degrees, so bolt i points along X turned i times 60 degrees about Z.
                        var incrementRad = Geometry.DegreesToRadians(360.00 / m_iXCount);
                        for (int i = 0; i <= m_iXCount-1; i++) //X
                        {                            
                            // RotateBy is called on a new vector built from X, never on m_vXvector
                            // itself, so X keeps its direction for later bolts.
                            var newvector = new ASV3D( new ASV3D(m_vXvector).RotateBy(i*incrementRad, m_vZvector));
                            m_ArrangerAngles[0][i] = newvector;                            
                        }                        
                        break;
                    case Enums.eCageShape.CageTriangular:
                        // Triangular mapping mirrors the rectangular one: Left is +X, Right is -X,
                        // OppA splits with X and OppB with Y.
                        switch (m_eCageArranger)
                        {
                            case Enums.eCageBoltArranger.Left:
                                AdjustArrangerListBySingleVector(m_vXvector);
                                break;
                            case Enums.eCageBoltArranger.Right:
                                AdjustArrangerListBySingleVector(Geometry.GetVectorInverse(m_vXvector));
                                break;
                            case Enums.eCageBoltArranger.Out_Horizontal:
                                AdjustArrangerListBySingleVectorOppA(m_vXvector);
                                break;
                            case Enums.eCageBoltArranger.Out_Vertical:
                                AdjustArrangerListBySingleVectorOppB(m_vYvector);
                                break;
                            case Enums.eCageBoltArranger.Out_Horizontal_Opp:
                                AdjustArrangerListBySingleVectorOppA(Geometry.GetVectorInverse(m_vXvector));
                                break;
                            case Enums.eCageBoltArranger.Out_Vertical_Opp:
                                AdjustArrangerListBySingleVectorOppB(Geometry.GetVectorInverse(m_vYvector));
                                break;
                            case Enums.eCageBoltArranger.Outwards_Top:
                            // Both Outwards arrangements share the fixed three-entry layout for
                            // triangles.
                            case Enums.eCageBoltArranger.Outwards_Side:
                                AdjustArrangerListByVectorSideTri(m_vYvector, m_vXvector);
                                break;                            
                            case Enums.eCageBoltArranger.Corners:
                                AdjustArrangerListByCornersTri(m_vXvector, Geometry.GetVectorInverse(m_vYvector));
                                break;                            
                            default:
                                return;
                        }
                        break;
                    default:
                        break;
                }
            }
            get
            {
                return m_eCageArranger;
            }
        }
        /// <summary>
        /// Writes a separate copy of one direction into every cell, whatever the table shape.
        /// </summary>
        private void AdjustArrangerListBySingleVector(ASV3D Direction)
        {
            for (int i = 0; i <= m_ArrangerAngles.Count - 1; i++)//X
            {
                for (int j = 0; j <= m_ArrangerAngles[i].Count - 1; j++)//Y
                {
                    m_ArrangerAngles[i][j] = new ASV3D(Direction);
                }
            }
        }
        /// <summary>
        /// Splits each row by position: cells with j below half the row length get Direction, the
        /// rest its inverse; e.g. a row of 3 gives Direction at j 0 and 1 (both below 1.5) and the
        /// inverse at j 2.
        /// </summary>
        private void AdjustArrangerListBySingleVectorOppA(ASV3D Direction)
        {
            for (int i = 0; i <= m_ArrangerAngles.Count - 1; i++)//X
            {
                for (int j = 0; j <= m_ArrangerAngles[i].Count - 1; j++)//Y
                {
                    // Comparing against Count / 2.0 rather than an integer half keeps the middle
                    // cell of an odd row on the Direction side.
                    if (Convert.ToDouble(j) < m_ArrangerAngles[i].Count / 2.0)
                    {
                        m_ArrangerAngles[i][j] = Direction;
                    }
                    else
                    {
                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction);
                    }
                }
            }
        }
        /// <summary>
        /// Same split as OppA but by row index: with 4 rows, rows 0 and 1 get Direction and rows 2
        /// and 3 the inverse, every cell in a row alike.
        /// </summary>
        private void AdjustArrangerListBySingleVectorOppB(ASV3D Direction)
        {
            for (int i = 0; i <= m_ArrangerAngles.Count - 1; i++)//X
            {
                for (int j = 0; j <= m_ArrangerAngles[i].Count - 1; j++)//Y
                {
                    if (Convert.ToDouble(i) < m_ArrangerAngles.Count / 2.0)
                    {
                        m_ArrangerAngles[i][j] = Direction;
                    }
                    else
                    {
                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction);
                    }
                }
            }
        }
        /// <summary>
        /// Sets directions by grid position. In side mode the first row gets the inverse of
        /// Direction2, the last row Direction2, and middle rows split each row's cells in halves
        /// between Direction1 and its inverse. In top mode the first and last cell of every row get
        /// Direction1 and its inverse, and the remaining cells get the inverse of Direction2 in the
        /// first row and first-half rows and Direction2 in the last row and second-half rows.
        /// </summary>
        private void AdjustArrangerListByVectorSide(ASV3D Direction1, ASV3D Direction2, bool Top)
        {
            if (!Top)
            {
                #region SIDES
                for (int i = 0; i <= m_ArrangerAngles.Count - 1; i++)//X
                {
                    int cntY = m_ArrangerAngles[i].Count;
                    for (int j = 0; j <= cntY - 1; j++)//Y
                    {
                        // Row 0 is tested first, so a table with a single row follows the
                        // first-row rule and never the last-row one.
                        switch (i)
                        {
                            case 0://OUTTER SIDE ########################
                                m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction2);
                                break;
                            default:
                                if (i == m_ArrangerAngles.Count - 1)//INNER  SIDE ####################
                                {
                                    m_ArrangerAngles[i][j] = Direction2;
                                }
                                else //In the Middle ########################
                                {
                                    if (Convert.ToDouble(j) < cntY / 2.0)
                                    {
                                        m_ArrangerAngles[i][j] = Direction1;
                                    }
                                    else
                                    {
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                    }
                                }
                                break;
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region TOP
                for (int i = 0; i <= m_ArrangerAngles.Count - 1; i++)//X
                {
                    int cntY = m_ArrangerAngles[i].Count;
                    for (int j = 0; j <= cntY - 1; j++)//Y
                    {
                        // The row index is converted to double and matched with guards; the first
                        // matching case wins, so row 0 takes the first-row rule even when it is
                        // also the last. In each row j equal to 0 is tested before the last
                        // column, so a single-column row gets Direction1.
                        switch (Convert.ToDouble(i))
                        {

                            case var x when x == 0: //OUTSIDE WALL
                                switch (j)
                                {
                                    case 0:
                                        m_ArrangerAngles[i][j] = Direction1;
                                        break;
                                    case var y when y == cntY - 1:
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                        break;
                                    default:
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction2);
                                        break;
                                }
                                break;
                            case var x when x == m_ArrangerAngles.Count - 1: //INSIDE WALL
                                switch (j)
                                {
                                    case 0:
                                        m_ArrangerAngles[i][j] = Direction1;
                                        break;
                                    case var y when y == cntY - 1:
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                        break;
                                    default:
                                        m_ArrangerAngles[i][j] = Direction2;
                                        break;
                                }
                                break;
                            default://MIDDLE
                                // Middle rows split at half the row count: with 5 rows, rows 1 and
                                // 2 (below 2.5) point their inner cells along the inverse of
                                // Direction2 and row 3 along Direction2.
                                if (Convert.ToDouble(i) < m_ArrangerAngles.Count / 2.0)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                            m_ArrangerAngles[i][j] = Direction1;
                                            break;
                                        case var y when y == cntY - 1:
                                            m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                            break;
                                        default:
                                            m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction2);
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (j)
                                    {
                                        case 0:
                                            m_ArrangerAngles[i][j] = Direction1;
                                            break;
                                        case var y when y == cntY - 1:
                                            m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                            break;
                                        default:
                                            m_ArrangerAngles[i][j] = Direction2;
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Writes the three triangle cells directly: the row-0 bolt gets the inverse of Direction1,
        /// the two row-1 bolts the inverse of Direction2 and Direction2; called with Y and X that
        /// is -Y, -X and +X. Needs the two triangular rows from SetCageShape, or the indexing
        /// throws.
        /// </summary>
        private void AdjustArrangerListByVectorSideTri(ASV3D Direction1, ASV3D Direction2)
        {
            m_ArrangerAngles[0][0] = Geometry.GetVectorInverse(Direction1);
            m_ArrangerAngles[1][0] = Geometry.GetVectorInverse(Direction2);
            m_ArrangerAngles[1][1] = Direction2;
        }
        /// <summary>
        /// Like top mode of AdjustArrangerListByVectorSide, except that the four corner cells are
        /// Direction1 turned about RotAxis: -45 and -135 degrees at the first row's first and last
        /// cells, +45 and +135 at the last row's. Inner cells of the edge rows and all middle rows
        /// follow the same rules as top mode.
        /// </summary>
        private void AdjustArrangerListByCorners(ASV3D Direction1, ASV3D Direction2)
        {
            // The axis is perpendicular to both inputs, so the corner turns stay in the plane the
            // two directions span; from the rectangular call it is Y crossed with -X.
            ASV3D RotAxis = Direction1.CrossProduct(Direction2);

            for (int i = 0; i <= m_ArrangerAngles.Count - 1; i++)//X
            {
                int cntY = m_ArrangerAngles[i].Count;
                for (int j = 0; j <= cntY - 1; j++)//Y
                {
                    // Row 0 is matched before the last row, so with a single row only the negative
                    // corner angles are used; within a row j equal to 0 is matched before the last
                    // column.
                    switch (Convert.ToDouble(i))
                    {

                        case 0://OUTSIDE WALL
                            switch (j)
                            {
                                case 0:
                                    m_ArrangerAngles[i][j] = new ASV3D(Direction1).RotateBy(Geometry.DegreesToRadians(-45.00), RotAxis);
                                    break;
                                case int y when y == cntY - 1:
                                    m_ArrangerAngles[i][j] = new ASV3D(Direction1).RotateBy(Geometry.DegreesToRadians(-135.00), RotAxis);
                                    break;
                                default:
                                    m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction2);
                                    break;
                            }
                            break;
                        case double x when x == m_ArrangerAngles.Count - 1: //INSIDE WALL
                            switch (j)
                            {
                                case 0:
                                    m_ArrangerAngles[i][j] = new ASV3D(Direction1).RotateBy(Geometry.DegreesToRadians(45.00), RotAxis);
                                    break;
                                case int y when y == cntY - 1:
                                    m_ArrangerAngles[i][j] = new ASV3D(Direction1).RotateBy(Geometry.DegreesToRadians(135.00), RotAxis);
                                    break;
                                default:
                                    m_ArrangerAngles[i][j] = Direction2;
                                    break;
                            }
                            break;
                        default://MIDDLE
                            if (Convert.ToDouble(i) < m_ArrangerAngles.Count / 2.0)
                            {
                                switch (j)
                                {
                                    case 0:
                                        m_ArrangerAngles[i][j] = Direction1;
                                        break;
                                    case int y when y == cntY - 1:
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                        break;
                                    default:
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction2);
                                        break;
                                }
                            }
                            else
                            {
                                switch (j)
                                {
                                    case 0:
                                        m_ArrangerAngles[i][j] = Direction1;
                                        break;
                                    case int y when y == cntY - 1:
                                        m_ArrangerAngles[i][j] = Geometry.GetVectorInverse(Direction1);
                                        break;
                                    default:
                                        m_ArrangerAngles[i][j] = Direction2;
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Fixes the three triangle directions: the row-0 bolt along Direction2, the two row-1
        /// bolts along Direction1 turned -135 and -45 degrees about Direction1 crossed with
        /// Direction2. From the triangular Corners call that is -Y for the first bolt and X turned
        /// about X crossed with -Y for the other two.
        /// </summary>
        private void AdjustArrangerListByCornersTri(ASV3D Direction1, ASV3D Direction2)
        {
            ASV3D RotAxis = Direction1.CrossProduct(Direction2);

            m_ArrangerAngles[0][0] = Direction2;
            m_ArrangerAngles[1][0] = new ASV3D(Direction1).RotateBy(Geometry.DegreesToRadians(-135.00), RotAxis);
            m_ArrangerAngles[1][1] = new ASV3D(Direction1).RotateBy(Geometry.DegreesToRadians(-45.00), RotAxis);

        }

        //Gets
        public ASMATRIX InsertMatrix
        { get { return m_matInsertMatrix; } }
        /// <summary>
        /// Origin of the insert matrix, the point the cages are laid out around; it follows
        /// SetOffset and Rotation_Rad.
        /// </summary>
        public Autodesk.AdvanceSteel.Geometry.Point3d HDCageOrigin
        {
            get
            {
                return Geometry.GetMatrixOrigin(m_matInsertMatrix);
            }

        }

        /// <summary>
        /// Returns Circular Rotation Vector for Circular Placement
        /// </summary>
        /// <param name="Index">Index: NothingEQNo Angle Used</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.IndexerName("CirRotationVec")]
        public ASV3D this[int Index]
        {
            // Entries exist only after a circular Create, one per bolt in creation order; any
            // other index throws the usual List out-of-range exception.
            get { return m_lstRotationVectors[Index]; }
        }

        //Return the created bolt Group Curves ABCD

        private List<ASC3D> get_CreatedBoltGroupCurves(ASP3D CenterPoint)
        {
            // Gathers the curves of every recorded group for the plane queries. Only circular U
            // cages with the flip flag off are filtered, passing CenterPoint so
            // Geometry.GetStraightsFromList can keep the outer straights; every other shape and
            // type contributes all curves, and an unlisted shape contributes none.
            List<ASC3D> tmpList = new List<ASC3D>();
            foreach (BoltGroup myBG in p_CreatedBolts)
            {
                switch (m_eCageShape)
                {
                    case Enums.eCageShape.CageRectangular:
                        tmpList.AddRange(myBG.Curves);
                        break;
                    case Enums.eCageShape.CageTriangular:
                        tmpList.AddRange(myBG.Curves);
                        break;
                    case Enums.eCageShape.CageCircular:
                        switch (m_eCreateType)
                        {
                            case Enums.eHDCreateType.U_Type:
                                if (m_bFlipCircularBoltVector == false) //only grab curve A (outside-ST line)
                                    tmpList.AddRange(Geometry.GetStraightsFromList(myBG.Curves, CenterPoint, Geometry.WhichStraights.OuterStraights));
                                else
                                    tmpList.AddRange(myBG.Curves);
                                break;
                            default:
                                tmpList.AddRange(myBG.Curves);
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            return tmpList;
        }
        /// <summary>
        /// Moves the origin Offset along Z, returns that point through CenterPoint, and intersects
        /// the recorded curves with the plane through it normal to Z; e.g. an Offset of -300 gives
        /// the points where the bars cross a level 300 against Z from the origin.
        /// </summary>
        public List<ASP3D> GetPointsAtOffset(double Offset, ref ASP3D CenterPoint)
        {
            CenterPoint = Geometry.GetPointInDirection(m_ptOrigin, m_vZvector, Offset);
            return (Geometry.GetPointsAtPlane(new ASD.Plane(CenterPoint, m_vZvector), get_CreatedBoltGroupCurves(CenterPoint)));

        }
        /// <summary>
        /// Uses the top plane from BasePlateThickness, so that setter must have run; the origin
        /// passed only matters for the circular U filter.
        /// </summary>
        public List<ASP3D> GetUpperPoints()
        {
            return (Geometry.GetPointsAtPlane(m_pTopOfBP, get_CreatedBoltGroupCurves(m_ptOrigin)));
        }
        /// <summary>
        /// Uses the bottom plane from BasePlateThickness, with the same requirement and filter as
        /// GetUpperPoints.
        /// </summary>
        public List<ASP3D> GetLowerPoints()
        {
            return (Geometry.GetPointsAtPlane(m_pBtmOfBP, get_CreatedBoltGroupCurves(m_ptOrigin)));
        }
        /// <summary>
        /// Rectangular size is the distance between outer bolt centres, e.g. 4 bolts at 150 give
        /// 450. Circular returns the diameter, 2 times m_dXSpace, in both directions. Triangular
        /// returns the raw spacing values, and an unlisted shape returns 0.
        /// </summary>
        public double GetCageSize(Enums.eCageDirection Direction)
        {
            double rtn = 0;
            switch (m_eCageShape)
            {
                case Enums.eCageShape.CageRectangular:
                    switch (Direction)
                    {
                        case Enums.eCageDirection.CadgeDirection_X:
                            rtn = (m_iXCount - 1) * m_dXSpace;
                            break;
                        case Enums.eCageDirection.CadgeDirection_Y:
                            rtn = (m_iYCount - 1) * m_dYSpace;
                            break;
                    }
                    break;
                case Enums.eCageShape.CageCircular:
                    switch (Direction)
                    {
                        case Enums.eCageDirection.CadgeDirection_X:
                            rtn = 2 * m_dXSpace;
                            break;
                        case Enums.eCageDirection.CadgeDirection_Y:
                            rtn = 2 * m_dXSpace;
                            break;
                    }
                    break;
                case Enums.eCageShape.CageTriangular:
                    switch (Direction)
                    {
                        case Enums.eCageDirection.CadgeDirection_X:
                            rtn = m_dXSpace;
                            break;
                        case Enums.eCageDirection.CadgeDirection_Y:
                            rtn = m_dYSpace;
                            break;
                    }
                    break;
                default:
                    break;
            }

            return rtn;
        }
        /// <summary>
        /// Creates the empty lists and defaults (rectangular shape, no arrangement, all bolts, no
        /// flip); axes, matrix, spacing and plate planes stay unset until their setters run.
        /// </summary>
        public HDCreator(Enums.eHDCreateType HDType, Enums.eHDProjectionType HDProjType, ASP3D OriginPoint)
        {
            p_CreatedBolts = new List<BoltGroup>();
            m_lBoltCurves = new List<ASC3D>();
            m_lstRotationVectors = new List<Autodesk.AdvanceSteel.Geometry.Vector3d>();
            m_eCageShape = Enums.eCageShape.CageRectangular;
            m_eCageArranger = Enums.eCageBoltArranger.None;
            m_ArrangerAngles = new List<List<ASV3D>>();
            m_bIgnoreInnerBolts = false;
            m_bFlipCircularBoltVector = false;
            m_eCreateType = HDType;
            m_eProjType = HDProjType;

            // Kept as given here; SetOffset and Rotation_Rad later overwrite it.
            m_ptOrigin = OriginPoint;

        }
        /// <summary>
        /// Sets the matrix and the X, Y and Z fields from the given vectors; offsets, arrangers
        /// and bar builders read those fields.
        /// </summary>
        public void SetInsertVectors(ASV3D XVector, ASV3D YVector, ASV3D PlanViewCageVector)
        {
            m_vXvector = XVector;
            m_vYvector = YVector;
            m_vZvector = PlanViewCageVector;
            m_matInsertMatrix = new ASMATRIX();
            m_matInsertMatrix.SetCoordSystem(m_ptOrigin, XVector, YVector, PlanViewCageVector);
        }
        /// <summary>
        /// Builds the axes from a beam matrix: cage X is the beam's Z axis, cage Y the beam's Y,
        /// and cage Z their cross product, which for a right-handed beam matrix is the inverse of
        /// the beam's X axis.
        /// </summary>
        public void SetInsertVectors(ASMATRIX BeamInsertMat)
        {
            m_vXvector = Geometry.GetMatrixComponent(BeamInsertMat, Geometry.norvalin_eMatrixVectors.norvalin_ZVector);
            m_vYvector = Geometry.GetMatrixComponent(BeamInsertMat, Geometry.norvalin_eMatrixVectors.norvalin_YVector);
            m_vZvector = m_vXvector.CrossProduct(m_vYvector);
            m_matInsertMatrix = new ASMATRIX();
            m_matInsertMatrix.SetCoordSystem(m_ptOrigin, m_vXvector, m_vYvector, m_vZvector);
        }
        /// <summary>
        /// Needs SetInsertVectors first, as the shift uses the X and Y axes; set BasePlateThickness
        /// afterwards if the plate planes should sit at the moved origin. E.g. offsets 100 and -50
        /// move the origin 100 along X and 50 against Y.
        /// </summary>
        public void SetOffset(double XOffset, double YOffset)
        {
            m_dXOffset = XOffset;
            m_dYOffset = YOffset;
            // Moves the stored origin by the offset and rebuilds the insert matrix there. Calling
            // again adds to the earlier move, and the plate planes are not updated.
            m_ptOrigin = Geometry.GetPointInDirection(m_ptOrigin, m_vXvector, m_dXOffset);
            m_ptOrigin = Geometry.GetPointInDirection(m_ptOrigin, m_vYvector, m_dYOffset);
            m_matInsertMatrix = new ASMATRIX();
            m_matInsertMatrix.SetCoordSystem(m_ptOrigin, m_vXvector, m_vYvector, m_vZvector);
        }
        /// <summary>
        /// Only stores values; SetCageShape must run after this to size the direction table from
        /// the counts, and the spacing is read again at Create time, X spacing also serving as the
        /// circle radius.
        /// </summary>
        public void SetSpacing(double XSpacing, double YSpacing, int XCount, int YCount)
        {
            m_dXSpace = XSpacing;
            m_dYSpace = YSpacing;
            m_iXCount = XCount;
            m_iYCount = YCount;
        }
        public string SetItemNote
        { set { m_sThreadNoteGeneral = value; } }

        /// <summary>
        /// Dispatches on shape then bar type to one cage builder; combinations not listed, the
        /// X-prefixed types in a rectangle or U in a triangle, build nothing and return false.
        /// Every recorded group, including ones from earlier calls, then gets the current plate
        /// planes.
        /// </summary>
        public bool Create(ref List<src> CreatedBolts)
        {
            bool IsCreated = false;
            switch (m_eCageShape)
            {
                case Enums.eCageShape.CageRectangular:
                    switch (m_eCreateType)
                    {
                        case Enums.eHDCreateType.XU_Type:
                        case Enums.eHDCreateType.XI_Type:
                        case Enums.eHDCreateType.XJ_Type:
                            break;
                        case Enums.eHDCreateType.I_Type:
                        case Enums.eHDCreateType.J_Type:
                        case Enums.eHDCreateType.J_FlatType:
                        case Enums.eHDCreateType.J_RoundType:
                            IsCreated = CreateIJCage(ref CreatedBolts);
                            break;
                        case Enums.eHDCreateType.U_Type:
                            IsCreated = CreateUCage(ref CreatedBolts);
                            break;
                        default:
                            break;
                    }
                    break;
                case Enums.eCageShape.CageCircular:
                    switch (m_eCreateType)
                    {
                        case Enums.eHDCreateType.I_Type:
                        case Enums.eHDCreateType.J_Type:
                        case Enums.eHDCreateType.J_FlatType:
                        case Enums.eHDCreateType.J_RoundType:
                        case Enums.eHDCreateType.U_Type:
                            IsCreated = CreateIJCageCirc(ref CreatedBolts);
                            break;
                        default:
                            break;
                    }
                    break;
                case Enums.eCageShape.CageTriangular:
                    switch (m_eCreateType)
                    {
                        case Enums.eHDCreateType.I_Type:
                        case Enums.eHDCreateType.J_Type:
                        case Enums.eHDCreateType.J_FlatType:
                        case Enums.eHDCreateType.J_RoundType:                        
                            IsCreated = CreateIJCageTri(ref CreatedBolts);
                            break;
                    }
                    break;
            }
            foreach (BoltGroup bgrp in p_CreatedBolts)
            {
                bgrp.SetTopAndBtmPlanesOfBasePlate(m_pTopOfBP, m_pBtmOfBP);
            }
            return IsCreated;

        }
        /// <summary>
        /// Places U bars in one line along Y, centred on the origin; X spacing reaches each bar
        /// only as its Width_Extension in CreateUBolt. For U_Type the bar count is half the grid,
        /// e.g. 2 by 4 gives 4 bars.
        /// </summary>
        private bool CreateUCage(ref List<src> CreatedBolts)
        {
            double XCnt = 0;
            bool IsAlone = false;
            ASP3D tmpPt;

            switch (m_eCreateType)
            {
                case Enums.eHDCreateType.U_Type: //User told us how many in X and how many in Y...use (how many * how many in other direction)/2
                    XCnt = (m_iXCount * m_iYCount) / 2.0;
                    break;
                case Enums.eHDCreateType.XU_Type://(user told us how many in X and how many in Y but we need to know which is larger
                    switch (m_iXCount)
                    {
                        case int x when x == 1 || x == 2:                            
                            switch(m_iYCount)
                            {
                                case 2:
                                    XCnt = (m_iXCount * m_iYCount) / 2.0;
                                    break;
                                case int y when y > 2:
                                    // m_iYCount - (m_iYCount - 2) is always 2, so this gives
                                    // m_iXCount bars, e.g. X 2 and Y 5 gives 2; the branch below
                                    // likewise gives m_iYCount.
                                    XCnt = ((m_iXCount) * ((m_iYCount - (m_iYCount-2)))) / 2.0;
                                    IsAlone = true;
                                    break;
                            }
                            break;
                        case int x when x > 2:
                            XCnt = ((m_iYCount) * ((m_iXCount - (m_iXCount-2)))) / 2.0;
                            IsAlone = true;
                            break;
                    }
                    break;
                default:
                    break;
            }
            // Starts half the line's length back along -Y so the bars centre on the origin: 4 bars
            // at spacing 100 start 150 back and land at -150, -50, 50 and 150.
            tmpPt = Geometry.GetPointInDirection(m_ptOrigin, Geometry.GetVectorInverse(m_vYvector), ((XCnt - 1) * m_dYSpace) / 2.0);            
            // Convert.ToInt32 rounds half to even, so a 3 by 3 grid (4.5) yields 4 bars while 5 by
            // 3 (7.5) yields 8.
            for (int i = 0; i <= Convert.ToInt32(XCnt) - 1; i++)
            {
                var tmpB = Geometry.GetPointInDirection(tmpPt, m_vYvector, m_dYSpace * i);
                ASC3D[] tmpCV = null;                
                src tmpSrc = CreateUBolt(tmpB, out tmpCV);
                as_filer tmpObj = tmpSrc;
                p_CreatedBolts.Add(new BoltGroup(ref tmpObj, tmpB, tmpCV.ToList()));
                CreatedBolts.Add(tmpSrc);
            }
            // The result looks at the caller's whole list, so a list passed in non-empty yields
            // true even if nothing was added; the other cage builders end the same way.
            if (CreatedBolts.Count > 0)
                return true;
            else
                return false;

        }
        /// <summary>
        /// Places one bar per grid point on an X by Y grid centred on the origin; e.g. 3 by 3 at
        /// spacing 100 starts 100 back along X and Y, points run 0, 100 and 200 from there, so the
        /// centre bar lands on the origin.
        /// </summary>
        private bool CreateIJCage(ref List<src> CreatedBolts)
        {
            double offsetX = ((m_iXCount - 1) * m_dXSpace) / 2.0;
            double offsetY = ((m_iYCount - 1) * m_dYSpace) / 2.0;
            bool IsInner_X = false, IsInner_Y = false;
            var Orgin = Geometry.GetPointInDirection(Geometry.GetPointInDirection(m_ptOrigin, Geometry.GetVectorInverse(m_vXvector), offsetX), Geometry.GetVectorInverse(m_vYvector), offsetY);
            for (int i = 0; i <= m_iXCount - 1; i++)
            {
                if (i > 0 & i < m_iXCount - 1)
                    IsInner_X = true;
                else
                    IsInner_X = false;
                var InsertDist = i * m_dXSpace;

                for (int j = 0; j <= m_iYCount - 1; j++)
                {
                    if (j > 0 & j < m_iYCount - 1)
                        IsInner_Y = true;
                    else
                        IsInner_Y = false;

                    src tmpSrc = null;
                    ASC3D[] tmpCV = null;

                    var InsertDist2 = j * m_dYSpace;
                    var tmpPt = Geometry.GetPointInDirection(Geometry.GetPointInDirection(Orgin, m_vXvector, InsertDist), m_vYvector, InsertDist2);
                    // A bolt is skipped only when it is inner in both directions and the ignore
                    // flag is set; edge bolts are always built.
                    if (!(IsInner_Y && IsInner_X) || !m_bIgnoreInnerBolts)
                    {                        
                        switch (m_eCreateType)
                        {
                            case Enums.eHDCreateType.I_Type:
                                tmpSrc = CreateIBolt(tmpPt, out tmpCV);
                                break;
                            case Enums.eHDCreateType.J_Type:
                                tmpSrc = CreateJBolt(tmpPt, out tmpCV, m_eCageArranger > Enums.eCageBoltArranger.None ? m_ArrangerAngles[i][j] : null);
                                break;
                            case Enums.eHDCreateType.J_FlatType:
                                tmpSrc = CreateJFlatBolt(tmpPt, out tmpCV, m_eCageArranger > Enums.eCageBoltArranger.None ? m_ArrangerAngles[i][j] : null);
                                break;
                            case Enums.eHDCreateType.J_RoundType:
                                tmpSrc = CreateJRoundBolt(tmpPt, out tmpCV, m_eCageArranger > Enums.eCageBoltArranger.None ? m_ArrangerAngles[i][j] : null);
                                break;
                        }
                        as_filer tmpObj = tmpSrc;
                        p_CreatedBolts.Add(new BoltGroup(ref tmpObj, tmpPt, tmpCV.ToList()));
                        CreatedBolts.Add(tmpSrc);
                    }
                }
            }
            if (CreatedBolts.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Places m_iXCount bars on a circle of radius m_dXSpace around the origin (both offsets
        /// are zero, so Orgin equals m_ptOrigin), each pushed out along its own direction from
        /// m_ArrangerAngles[0]. Every bar type, U included, receives that direction, which is also
        /// stored for the CirRotationVec indexer; without CageBoltArranger the directions are the
        /// SetCageShape placeholders.
        /// </summary>
        private bool CreateIJCageCirc(ref List<src> CreatedBolts)
        {
            double offsetX = 0;
            double offsetY = 0;
            var Orgin = Geometry.GetPointInDirection(Geometry.GetPointInDirection(m_ptOrigin, Geometry.GetVectorInverse(m_vXvector), offsetX), Geometry.GetVectorInverse(m_vYvector), offsetY);
            for (int i = 0; i <= m_iXCount - 1; i++)
            {
                var rotAngle = m_ArrangerAngles[0][i];
                // With 4 bolts, a unit X and Z equal to X cross Y, a radius of 200 puts bars 200
                // along X, Y, -X and -Y from the origin.
                var tmpPt = Geometry.GetPointInDirection(Orgin, rotAngle, m_dXSpace);
                m_lstRotationVectors.Add(rotAngle);
                #region Bolt Creation ++++++++++++++++++
                src tmpSrc = null;
                Autodesk.AdvanceSteel.Geometry.Curve3d[] tmpCV = null;
                switch (m_eCreateType)
                {
                    case Enums.eHDCreateType.I_Type:
                        tmpSrc = CreateIBolt(tmpPt, out tmpCV, rotAngle);
                        break;
                    case Enums.eHDCreateType.J_Type:
                        tmpSrc = CreateJBolt(tmpPt, out tmpCV, rotAngle);
                        break;
                    case Enums.eHDCreateType.J_FlatType:
                        tmpSrc = CreateJFlatBolt(tmpPt, out tmpCV, rotAngle);
                        break;
                    case Enums.eHDCreateType.J_RoundType:
                        tmpSrc = CreateJRoundBolt(tmpPt, out tmpCV, rotAngle);
                        break;
                    case Enums.eHDCreateType.U_Type:
                        tmpSrc = CreateUBolt(tmpPt, out tmpCV, rotAngle);
                        break;


                }
                as_filer tmpObj = tmpSrc;
                p_CreatedBolts.Add(new BoltGroup(ref tmpObj, tmpPt, tmpCV.ToList()));
                CreatedBolts.Add(tmpSrc);
                #endregion
            }
            if (CreatedBolts.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Builds exactly three bars using half the X and Y grid extents as offsets: bolt 1 at
        /// +offsetY on the Y axis, bolts 2 and 3 at +offsetX and -offsetX, both at -offsetY. E.g.
        /// counts 3 and 3 at spacing 100 put them at (0,100), (100,-100) and (-100,-100) in cage X
        /// and Y.
        /// </summary>
        private bool CreateIJCageTri(ref List<src> CreatedBolts)
        {
            double _offsetX = ((m_iXCount - 1) * m_dXSpace) / 2.0;
            double _offsetY = ((m_iYCount - 1) * m_dYSpace) / 2.0;
            var Orgin = m_ptOrigin;

            #region 1
            var Pt = Geometry.GetPointInDirection(Geometry.GetPointInDirection(Orgin, m_vXvector, 0), m_vYvector, _offsetY);
            // Directions come from m_ArrangerAngles [0][0], [1][0] and [1][1] and are passed
            // whether or not an arrangement was chosen, so without CageBoltArranger the bars use
            // the SetCageShape placeholders rather than X.
            var C_Ang = m_ArrangerAngles[0][0];
            #region Bolt Creation

            src tmpSrc = null;
            ASC3D[] tmpCV = null;
            switch (m_eCreateType)
            {
                case Enums.eHDCreateType.I_Type:
                    tmpSrc = CreateIBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_Type:
                    tmpSrc = CreateJBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_FlatType:
                    tmpSrc = CreateJFlatBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_RoundType:
                    tmpSrc = CreateJRoundBolt(Pt, out tmpCV, C_Ang);
                    break;
            }
            as_filer tmpObj = tmpSrc;
            p_CreatedBolts.Add(new BoltGroup(ref tmpObj, Pt, tmpCV.ToList()));
            CreatedBolts.Add(tmpSrc);
            #endregion
            tmpSrc = null;
            #endregion

            #region 2
            Pt = Geometry.GetPointInDirection(Geometry.GetPointInDirection(Orgin, m_vXvector, _offsetX), m_vYvector, -_offsetY);
            C_Ang = m_ArrangerAngles[1][0];
            tmpCV = null;
            #region Bolt Creation
            switch (m_eCreateType)
            {
                case Enums.eHDCreateType.I_Type:
                    tmpSrc = CreateIBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_Type:
                    tmpSrc = CreateJBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_FlatType:
                    tmpSrc = CreateJFlatBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_RoundType:
                    tmpSrc = CreateJRoundBolt(Pt, out tmpCV, C_Ang);
                    break;
            }

            tmpObj = tmpSrc;
            p_CreatedBolts.Add(new BoltGroup(ref tmpObj, Pt, tmpCV.ToList()));
            CreatedBolts.Add(tmpSrc);
            #endregion
            tmpSrc = null;
            #endregion

            #region 3
            Pt = Geometry.GetPointInDirection(Geometry.GetPointInDirection(Orgin, m_vXvector, -_offsetX), m_vYvector, -_offsetY);
            C_Ang = m_ArrangerAngles[1][1];
            tmpCV = null;
            #region Bolt Creation
            switch (m_eCreateType)
            {
                case Enums.eHDCreateType.I_Type:
                    tmpSrc = CreateIBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_Type:
                    tmpSrc = CreateJBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_FlatType:
                    tmpSrc = CreateJFlatBolt(Pt, out tmpCV, C_Ang);
                    break;
                case Enums.eHDCreateType.J_RoundType:
                    tmpSrc = CreateJRoundBolt(Pt, out tmpCV, C_Ang);
                    break;
            }
            tmpObj = tmpSrc;
            p_CreatedBolts.Add(new BoltGroup(ref tmpObj, Pt, tmpCV.ToList()));
            CreatedBolts.Add(tmpSrc);
            #endregion
            tmpSrc = null;
            #endregion

            if (CreatedBolts.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Fills BoltValues from the shared dimensions and asks PolylineFunc.GetU for the path,
        /// with RotationVec as the bar direction or X when it is null. The path's curves go out
        /// through MyCurves and into m_lBoltCurves, and the bar is a PolyBeam of the current
        /// profile along that path with Y as its third constructor argument, the shared material
        /// and note, and the other-member role.
        /// </summary>
        private src CreateUBolt(ASP3D OriginPoint, out ASC3D[] MyCurves, ASV3D RotationVec = null)
        {
            var tmpVals = new PolylineFunc.BoltValues();
            tmpVals.Embedment = EmbedmentFromUBP;
            tmpVals.Radius = Radius;
            tmpVals.Projection = ProjectionFromUBP;
            // Width comes from the Y spacing for circular cages and from the X spacing otherwise.
            tmpVals.Width_Extension = m_eCageShape == Enums.eCageShape.CageCircular ? m_dYSpace : m_dXSpace;
            tmpVals.JReturn = 0;
            ASV3D tmpV3D = null;
            Autodesk.AdvanceSteel.Geometry.Polyline3d tmpPoly;
            // Information.IsNothing from the Visual Basic runtime is true for a null reference, so
            // a missing direction falls back to the cage X axis; the other bar builders use the
            // same test.
            if (Information.IsNothing(RotationVec))
                tmpV3D = m_vXvector;
            else
                tmpV3D = RotationVec;           

            tmpPoly = PolylineFunc.GetU(OriginPoint, tmpVals, tmpV3D, m_vZvector, m_bFlipCircularBoltVector);
            tmpPoly.GetCurves(out MyCurves);
            m_lBoltCurves.AddRange(MyCurves);

            // The same PolyBeam setup appears in every bar builder, so a change to note, material
            // or role has to be repeated in all five.
            var tmpCD = new src(m_sBarProfile, tmpPoly, m_vYvector);
            tmpCD.Material = m_sBarMaterial;
            tmpCD.NoteUsedForNumbering = as_filer.NoteUsedForNumbering.Show_On_All_Items;            
            tmpCD.Note = m_sThreadNoteGeneral;
            tmpCD.StructuralMember = Autodesk.AdvanceSteel.ConstructionTypes.Enums_Stick.Beam_OtherMember;
            return tmpCD;

        }
        /// <summary>
        /// Same assembly as CreateUBolt but through PolylineFunc.GetI, with the X spacing as width
        /// and without the flip flag.
        /// </summary>
        private src CreateIBolt(ASP3D OriginPoint, out ASC3D[] MyCurves, ASV3D RotationVec = null)
        {
            var tmpVals = new PolylineFunc.BoltValues();
            tmpVals.Embedment = EmbedmentFromUBP;
            tmpVals.Radius = Radius;
            tmpVals.Projection = ProjectionFromUBP;
            tmpVals.Width_Extension = m_dXSpace;
            tmpVals.JReturn = 0;
            ASV3D tmpV3D = null;
            Autodesk.AdvanceSteel.Geometry.Polyline3d tmpPoly;
            if (Information.IsNothing(RotationVec))
                tmpV3D = m_vXvector;
            else
                tmpV3D = RotationVec;
       
            tmpPoly = PolylineFunc.GetI(OriginPoint, tmpVals, tmpV3D, m_vZvector);
            tmpPoly.GetCurves(out MyCurves);

            m_lBoltCurves.AddRange(MyCurves);

            var tmpCD = new src(m_sBarProfile, tmpPoly, m_vYvector);
            tmpCD.Note = m_sThreadNoteGeneral;
            tmpCD.NoteUsedForNumbering = Autodesk.AdvanceSteel.CADAccess.FilerObject.NoteUsedForNumbering.Show_On_All_Items;
            tmpCD.Material = m_sBarMaterial;
            tmpCD.StructuralMember = Autodesk.AdvanceSteel.ConstructionTypes.Enums_Stick.Beam_OtherMember;

            return tmpCD;
        }
        /// <summary>
        /// J bars use the leg extension as width and a zero JReturn, and pass the flip flag to
        /// PolylineFunc.GetJ.
        /// </summary>
        private src CreateJBolt(ASP3D OriginPoint, out ASC3D[] MyCurves, ASV3D RotationVec = null)
        {
            var tmpVals = new PolylineFunc.BoltValues();
            tmpVals.Embedment = EmbedmentFromUBP;
            tmpVals.Radius = Radius;
            tmpVals.Projection = ProjectionFromUBP;
            tmpVals.Width_Extension = m_dLegExtension;
            tmpVals.JReturn = 0;
            ASV3D tmpV3D = null;
            Autodesk.AdvanceSteel.Geometry.Polyline3d tmpPoly;
            if (Information.IsNothing(RotationVec))
                tmpV3D = m_vXvector;
            else
                tmpV3D = RotationVec;
      
            tmpPoly = PolylineFunc.GetJ(OriginPoint, tmpVals, tmpV3D, m_vZvector, m_bFlipCircularBoltVector);
            tmpPoly.GetCurves(out MyCurves);
            m_lBoltCurves.AddRange(MyCurves);

            var tmpCD = new src(m_sBarProfile, tmpPoly, m_vYvector);
            tmpCD.Note = m_sThreadNoteGeneral;
            tmpCD.NoteUsedForNumbering = Autodesk.AdvanceSteel.CADAccess.FilerObject.NoteUsedForNumbering.Show_On_All_Items;
            tmpCD.Material = m_sBarMaterial;
            tmpCD.StructuralMember = Autodesk.AdvanceSteel.ConstructionTypes.Enums_Stick.Beam_OtherMember;

            return tmpCD;
        }
        /// <summary>
        /// Differs from CreateJBolt only in calling GetJFlat and in JReturn, which takes the flat-J
        /// projection.
        /// </summary>
        private src CreateJFlatBolt(ASP3D OriginPoint, out ASC3D[] MyCurves, ASV3D RotationVec = null)
        {
            var tmpVals = new PolylineFunc.BoltValues();
            tmpVals.Embedment = EmbedmentFromUBP;
            tmpVals.Radius = Radius;
            tmpVals.Projection = ProjectionFromUBP;
            tmpVals.Width_Extension = m_dLegExtension;
            tmpVals.JReturn = m_dProjection3;
            ASV3D tmpV3D = null;
            Autodesk.AdvanceSteel.Geometry.Polyline3d tmpPoly;
            if (Information.IsNothing(RotationVec))
                tmpV3D = m_vXvector;
            else
                tmpV3D = RotationVec;

            tmpPoly = PolylineFunc.GetJFlat(OriginPoint, tmpVals, tmpV3D, m_vZvector, m_bFlipCircularBoltVector);
            tmpPoly.GetCurves(out MyCurves);
            m_lBoltCurves.AddRange(MyCurves);

            var tmpCD = new src(m_sBarProfile, tmpPoly, m_vYvector);
            tmpCD.Note = m_sThreadNoteGeneral;
            tmpCD.NoteUsedForNumbering = Autodesk.AdvanceSteel.CADAccess.FilerObject.NoteUsedForNumbering.Show_On_All_Items;
            tmpCD.Material = m_sBarMaterial;
            tmpCD.StructuralMember = Autodesk.AdvanceSteel.ConstructionTypes.Enums_Stick.Beam_OtherMember;

            return tmpCD;
        }
        /// <summary>
        /// Calls GetJRound; JReturn is left at whatever a new BoltValues holds.
        /// </summary>
        private src CreateJRoundBolt(ASP3D OriginPoint, out ASC3D[] MyCurves, ASV3D RotationVec = null)
        {
            var tmpVals = new PolylineFunc.BoltValues();
            tmpVals.Embedment = EmbedmentFromUBP;
            tmpVals.Radius = Radius;
            tmpVals.Projection = ProjectionFromUBP;
            tmpVals.Width_Extension = m_dLegExtension;
            ASV3D tmpV3D = null;
            Autodesk.AdvanceSteel.Geometry.Polyline3d tmpPoly;
            if (Information.IsNothing(RotationVec))
                tmpV3D = m_vXvector;
            else
                tmpV3D = RotationVec;

            tmpPoly = PolylineFunc.GetJRound(OriginPoint, tmpVals, tmpV3D, m_vZvector, m_bFlipCircularBoltVector);
            tmpPoly.GetCurves(out MyCurves);
            m_lBoltCurves.AddRange(MyCurves);

            var tmpCD = new src(m_sBarProfile, tmpPoly, m_vYvector);
            tmpCD.Note = m_sThreadNoteGeneral;
            tmpCD.NoteUsedForNumbering = Autodesk.AdvanceSteel.CADAccess.FilerObject.NoteUsedForNumbering.Show_On_All_Items;
            tmpCD.Material = m_sBarMaterial;
            tmpCD.StructuralMember = Autodesk.AdvanceSteel.ConstructionTypes.Enums_Stick.Beam_OtherMember;

            return tmpCD;
        }

    }
}
