/*
 * Builds a bent beam inside a new, separately registered drawing database so it can serve as block
 * geometry. A caller sets the bend type and profile through the indexer and the sizes through one
 * or both SetBendSpecs overloads, then calls CreateBendBlockDatabase. That method makes the new
 * database current, turns the stored values into corner points chosen by bend type and block name,
 * and creates a PolyBeamByCorners there. Whether a block of the given name already exists is
 * checked once, in the constructor, and read back through BlockExist and BlockID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DatabaseAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.VisualBasic;
using Autodesk.AdvanceSteel.Connection;

namespace BellaZo
{
    public class CreateBendBase
    {
        private List<Point3d> m_lstSpherePoints;
        private string m_sBlockName;
        private Norvolio_Enums.mwBendType m_BendType;
        private string m_sProfileName;
        private bool m_bBlockNameExists;
        private Autodesk.AutoCAD.DatabaseServices.ObjectId m_BlockID;
        private Point3d m_ptOrigin;
        private Point3d m_ptOriginNew;
        private Vector3d m_vXAxis;
        private Vector3d m_vYAxis;
        private Vector3d m_vZAxis;
        private Vector3d m_vLength_1_P;
        private Vector3d m_vLength_2_N;
        private double m_dRadius;
        private double m_dLL;
        private double m_dLR;
        private double m_dLTL;
        private double m_dLTH;

        /// <summary>
        /// The block lookup runs only here, so a block added later is not seen by BlockExist;
        /// m_BlockID starts as Null and is passed by reference so the lookup can fill it.
        /// </summary>
        public CreateBendBase(string BlockName)
        {
            m_lstSpherePoints = new List<Point3d>();
            m_BlockID = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;
            m_sBlockName = BlockName;
            m_ptOrigin = new Point3d(0.0, 0.0, 0.0);
            m_vXAxis = GeometryFunctions.GetMatrixComponent(Matrix3d.kIdentity, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_XVector);
            m_vYAxis = GeometryFunctions.GetMatrixComponent(Matrix3d.kIdentity, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_YVector);
            m_vZAxis = GeometryFunctions.GetMatrixComponent(Matrix3d.kIdentity, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
            m_bBlockNameExists = DebugUtilities.IsBlockNameExist(m_sBlockName, ref m_BlockID);
        }

        public bool BlockExist
        {
            get
            {
                return m_bBlockNameExists;
            }
        }
        public Autodesk.AutoCAD.DatabaseServices.ObjectId BlockID
        {
            get
            {
                return m_BlockID;
            }
        }
        /// <summary>
        /// Set-only: one assignment such as bend[profileName] = type stores both the bend type and
        /// the profile name that CreateBendElements later hands to the beam.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("BendType")]
        public Norvolio_Enums.mwBendType this[string ProfileName]
        {
            set
            {
                m_BendType = value;
                m_sProfileName = ProfileName;
            }
        }
        /// <summary>
        /// Vector form: the direction and drop of a closure or Tophat bend. One with Top or Btm in
        /// its name takes only the drop from it, and its legs from the form below.
        /// </summary>
        public void SetBendSpecs(Vector3d Length_1_P, Vector3d Length_2_N, double Radius)
        {
            m_vLength_1_P = Length_1_P;
            m_vLength_2_N = Length_2_N;
            m_dRadius = Radius;
        }

        /// <summary>
        /// Scalar form: LL, LR, LTL and LTH are read by the corner, Y-shape and Top or Btm cases.
        /// Both overloads write m_dRadius, so the radius of whichever overload ran last is the one
        /// used.
        /// </summary>
        public void SetBendSpecs(double LL, double LR, double LTL, double LTH, double Radius)
        {
            m_dLL = LL;
            m_dLR = LR;
            m_dLTL = LTL;
            m_dLTH = LTH;
            m_dRadius = Radius;
        }

        /// <summary>
        /// The document lock covers only creating and registering the new database; the returned
        /// OpenDatabase is that registered database, which holds the beam once the commit below
        /// succeeds.
        /// </summary>
        public OpenDatabase CreateBendBlockDatabase()
        {
            DocumentManager.LockCurrentDocument();
            Autodesk.AdvanceSteel.CADLink.Database.Database NewDB = Autodesk.AdvanceSteel.CADLink.Database.Database.CreateDatabase(true, false);
            var MyDoc = DocumentManager.GetCurrentDocument();
            OpenDatabase MyAsDb = MyDoc.registerDatabase(NewDB);
            DocumentManager.UnlockCurrentDocument();

            Autodesk.AdvanceSteel.CADLink.Database.Database OldDB = MyDoc.CurrentCADDatabase;
            // Elements are created in the new database by making it current; the old one is
            // switched back after commit, also when an exception is thrown.
            MyDoc.CurrentCADDatabase = NewDB;
            try
            {
                using (DocumentAccess MyDocAccess = new DocumentAccess(MyDoc))
                {
                    CreateBendElements();
                    MyDocAccess.Commit();
                }
            }
            finally
            {
                MyDoc.CurrentCADDatabase = OldDB;
            }
            return MyAsDb;
        }

        private void CreateBendElements()
        {
            List<Point3d> BendPoints = null;
            switch (m_BendType)
            {
                case Norvolio_Enums.mwBendType.mwBendClosure:
                case Norvolio_Enums.mwBendType.mwBendType_Tophat:
                    {
                        // The name test is case-sensitive and Top is checked first, so a name
                        // holding both Top and Btm takes the Top points; Btm differs only in
                        // passing LR and LTH negated.
                        if (m_sBlockName.Contains("Top"))
                        {
                            BendPoints = NorvolioSTDComponents.GetACBPointsFromEnd(m_ptOrigin, m_vLength_2_N.GetLength(), m_dLL, m_dLR, m_dLTL, m_dLTH);
                        }
                        else if (m_sBlockName.Contains("Btm"))
                        {
                            BendPoints = NorvolioSTDComponents.GetACBPointsFromEnd(m_ptOrigin, m_vLength_2_N.GetLength(), m_dLL, -m_dLR, m_dLTL, -m_dLTH);
                        }
                        else
                        {
                            // Names with neither Top nor Btm use the vector form alone: the
                            // Length_1_P vector itself and only the length of Length_2_N.
                            BendPoints = NorvolioSTDComponents.GetCBPointsFromEnd(m_ptOrigin, m_vLength_1_P, m_vLength_2_N.GetLength(), false);
                        }

                        break;
                    }

                case Norvolio_Enums.mwBendType.mwBendType_YShape:
                case Norvolio_Enums.mwBendType.mwBendType_Corner:
                    {
                        // Corner and Y-shape bends use only the four scalar values and not
                        // m_ptOrigin; bend types not listed in this switch leave BendPoints null.
                        BendPoints = NorvolioSTDComponents.GetCornerBendPointsFromPoint(m_dLL, m_dLR, m_dLTL, m_dLTH);
                        break;
                    }
            }

            PolyBeamByCorners MyBeam = new PolyBeamByCorners(m_sProfileName)
            {
                AddPoints = BendPoints,
                BendRadius = m_dRadius
            };
            MyBeam.InitialiseGeometry();
            MyBeam.Create();
        }
    }
}
