/*
 * Holds two lengths, a previous value and a next value, both readable and writable after
 * construction, and builds a short text label from them by rounding each to a whole number.
 */
using System;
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
    public class CornerShorteningValues
    {
        private double m_dShorteningValuePrevious;
        private double m_dShorteningValueNext;

        /// <summary>
        /// Length1 becomes the previous value and Length2 the next value; no range is checked, so
        /// zero or negative lengths are kept as given.
        /// </summary>
        public CornerShorteningValues(double Length1, double Length2)
        {
            m_dShorteningValuePrevious = Length1;
            m_dShorteningValueNext = Length2;
        }

        public double ShorteningValuePrevious
        {
            get
            {
                return m_dShorteningValuePrevious;
            }
            set
            {
                m_dShorteningValuePrevious = value;
            }
        }

        public double ShorteningValueNext
        {
            get
            {
                return m_dShorteningValueNext;
            }
            set
            {
                m_dShorteningValueNext = value;
            }
        }

        public string LegName
        {
            get
            {
                // Convert.ToInt32 rounds halves to the even neighbour, so 150.4 and 74.5 give
                // "150x74"; NaN or values outside the Int32 range throw OverflowException.
                return "" + Convert.ToInt32(m_dShorteningValuePrevious).ToString() + "x" + Convert.ToInt32(m_dShorteningValueNext).ToString();
            }
        }
    }
}
