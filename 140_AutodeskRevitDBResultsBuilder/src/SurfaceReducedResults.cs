namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface reduced results, which contains the reduced result for a analytical model with a linear shape.
    /// </summary>
    public class SurfaceReducedResults
    {
        /// <summary>
        /// These fields have no setters or constructor here; every property reads as zero unless
        /// another part of this class assigns them.
        /// </summary>
        private double nrx;
        private double mrz;
        private double try_;
        private double sro;
        private double sre;
        private double tr;
        private double trz;
        private double mry;
        private double len;
        private double height;
        /// <summary>
        /// Read the sum of [N*Dx] for the beam/brace. 
        /// [N]: Value representing the load components either as [Ft] or as [Ft/L]. 
        /// [Dx]: Local X displacement component of the Analytical node along the 1D reference axis. 
        /// </summary>
        public double NRx
        { 
            get { return nrx; }
        }
        /// <summary>
        /// Read the sum of [N*Dz] for the beam/brace. 
        /// [N]: Value representing the load components either as [Ft] or as [Ft/L]. 
        /// [Dz]: Local Z displacement component of the Analytical node along the 1D reference axis. 
        /// </summary>
        public double MRz
        { 
            get { return mrz; }
        }

        /// <summary>
        /// The accessor returns the field try_, named with an underscore because try is a C#
        /// keyword.
        /// </summary>
        public double TRy
        { 
            get { return try_; }
        }

        public double sRo
        { 
            get { return sro; }
        }

        public double sRe
        { 
            get { return sre; }
        }

        public double tR
        { 
            get { return tr; }
        }

        public double TRz
        { 
            get { return trz; }
        }

        public double MRy
        { 
            get { return mry; }
        }

        public double Length
        { 
            get { return len; }
        }

        /// <summary>
        /// Like the other fields of this class, it defaults to zero.
        /// </summary>
        public double Height
        {
            get { return height; }
        }
    }
}
