/*
 * Holds a plate's length, width, thickness and material as plain settable values, with no
 * validation or derived quantities.
 */
using JointDesignUtils;

namespace EC3JointDesign
{
    class PlateData
    {
        // Private data members of class
        private double m_dfLength;
        private double m_dfWidth;
        private double m_dfThickness;
        /// <summary>
        /// Stays null until the Material property is assigned, because neither constructor sets it.
        /// </summary>
        private Material m_PlateMaterial;

        public PlateData() {  }

        /// <summary>
        /// Sets only length and width, so thickness keeps its default of zero until Thick is
        /// assigned.
        /// </summary>
        public PlateData(double dfLength, double dfWidth)
        {
            m_dfLength = dfLength;
            m_dfWidth = dfWidth;
        }

        #region Properties of class

        public double L
        {
            get
            {
                return m_dfLength;
            }
            set
            {
                m_dfLength = value;
            }
        }

        public double W
        {
            get
            {
                return m_dfWidth;
            }
            set
            {
                m_dfWidth = value;
            }
        }

        /// <summary>
        /// Thickness has no constructor parameter, so this setter is the only way to give it a
        /// value.
        /// </summary>
        public double Thick
        {
            get
            {
                return m_dfThickness;
            }
            set
            {
                m_dfThickness = value;
            }
        }

        public Material Material
        {
            get
            {
                return m_PlateMaterial;
            }
            set
            {
                m_PlateMaterial = value;
            }
        }
        #endregion
    }
}
