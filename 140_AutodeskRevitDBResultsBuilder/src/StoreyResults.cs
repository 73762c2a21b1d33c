using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for storey results, which contains the storey results for a analytical model of a storey. 
    /// </summary>
    public class StoreyResults
    {

        /// <summary>
        /// Every field starts at zero, an empty name or a zero vector, so a storey with no computed
        /// results still reads without nulls.
        /// </summary>
        private double mass = 0;
        /// <summary>
        /// The name is an empty string rather than null, so callers can use it without a null
        /// check.
        /// </summary>
        private string name = "";
        /// <summary>
        /// The XYZ fields start as zero vectors; a zero E0 or E1 cannot be told apart from a real
        /// centre at the origin.
        /// </summary>
        private XYZ e0 = new XYZ();
        private XYZ e1 = new XYZ();
        private double ix = 0;
        private double iy = 0;
        private double iz = 0;
        /// <summary>
        /// Rigidity is held as a vector, with one component for each direction.
        /// </summary>
        private XYZ rigidity = new XYZ();
        /// <summary>
        /// The additional mass is stored as a vector and exposed as G.
        /// </summary>
        private XYZ gravity = new XYZ();
        private double level = 0;
        private double height = 0;
        private double ux = 0;
        private double uy = 0;
        /// <summary>
        /// Drift values are stored separately from the displacements Ux and Uy and are not derived
        /// from them here.
        /// </summary>
        private double drux = 0;
        private double druy = 0;
        /// <summary>
        /// Max and min displacements stay zero until assigned, so a storey never assigned reads as
        /// zero range, not as unknown.
        /// </summary>
        private double maxux = 0;
        private double maxuy = 0;
        private double minux = 0;
        private double minuy = 0;
        /// <summary>
        /// Each force is held as a total and as its column and wall parts. The shown code does not
        /// enforce that the parts add up to the total.
        /// </summary>
        private double fx = 0;
        private double fxToColumns = 0;
        private double fxToWalls = 0;
        private double fy = 0;
        private double fyToColumns = 0;
        private double fyToWalls = 0;
        private double fz = 0;
        private double fzToColumns = 0;
        private double fzToWalls = 0;
        /// <summary>
        /// Storey moments about each local axis, also zero until assigned.
        /// </summary>
        private double mx = 0;
        private double my = 0;
        private double mz = 0;

        /// <summary>
        /// Reads the total mass of the storey.
        /// </summary>
        public double Mass 
        { 
            get { return this.mass;}
        }

        /// <summary>
        /// Reads the storey name.
        /// </summary>
        public string Name
        { 
            get { return this.name; }
        }

        /// <summary>
        /// Reads the Cartesian coordinates corresponding to the mass center of the storey. 
        /// </summary>
        public XYZ E0
        { 
            get { return this.e0; }
        }

        /// <summary>
        /// Reads the Cartesian coordinates corresponding to the elastic center of the storey. 
        /// </summary>
        public XYZ E1
        { 
            get { return this.e1; }
        }

        /// <summary>
        /// Reads the stiffness of polar inertia distribution, [Ix].  
        /// Ix = Rx[Ux] +Ry[Uy] (sum over all conceptual elements). 
        /// Rx, Ux: Rigidity and displacement along local X axes. 
        /// Ry, Uy: Rigidity and displacement along local Y axes. 
        /// </summary>
        public double Ix
        { 
            get { return this.ix; }
        }

        /// <summary>
        /// Reads the stiffness of in-plane X direction translational distribution, [Iy].  
        /// Iy = Rx[Ux] (sum over all conceptual elements). 
        /// Rx, Ux: Rigidity and displacement along local X axes. 
        /// </summary>
        public double Iy
        { 
            get { return this.iy; }
        }

        /// <summary>
        /// Reads the stiffness of in-plane Y direction translational distribution, [Iz].  
        /// Iz = Ry[Uy] (sum over all conceptual elements). 
        /// Ry, Uy: Rigidity and displacement along local Y axes. 
        /// </summary>
        public double Iz
        { 
            get { return this.iz; }
        }

        /// <summary>
        /// Reads the storey rigidity, as calculated by summing [R X Dx] and [R X Dy]. 
        /// [R]: Special representation of rigidity magnitude extracted from triaxial local 6x6 stiffness matrix. 
        /// [Dx], [Dy]: Local components of displacement. 
        /// </summary>
        public XYZ R
        { 
            get { return this.rigidity; }
        }

        /// <summary>
        /// Reads the storey additional mass. 
        /// This is additional mass beyond what the model defines for its own analytical elements. 
        /// Treated as a single node assigned to the mass center E0. 
        /// </summary>
        public XYZ G
        { 
            get { return this.gravity; }
        }

        /// <summary>
        /// Reads the level (elevation) of the storey above the ground. 
        /// </summary>
        public double Level
        { 
            get { return this.level; }
        }

        /// <summary>
        /// Reads the storey height. 
        /// </summary>
        public double Height
        { 
            get { return this.height; }
        }

        /// <summary>
        /// Reads the displacement in local X axes of storey center of mass (E0). 
        /// </summary>
        public double Ux
        { 
            get { return this.ux; }
        }

        /// <summary>
        /// Reads the displacement in local Y axes of storey center of mass (E0). 
        /// </summary>
        public double Uy
        { 
            get { return this.uy; }
        }

        /// <summary>
        /// Reads the drift in local X axes of storey center of mass (E0). 
        /// </summary>
        public double DriftUx
        { 
            get { return this.drux; }
        }

        /// <summary>
        /// Reads the drift in local Y axes of storey center of mass (E0). 
        /// </summary>
        public double DriftUy
        { 
            get { return this.druy; }
        }

        /// <summary>
        /// Reads the maximum X-direction displacement induced by the case for the storey. 
        /// </summary>
        public double MaxUx
        { 
            get { return this.maxux; }
        }

        /// <summary>
        /// Reads the maximum Y-direction displacement induced by the case for the storey. 
        /// </summary>
        public double MaxUy
        { 
            get { return this.maxuy; }
        }

        /// <summary>
        /// Reads the minimum X-direction displacement induced by the case for the storey. 
        /// </summary>
        public double MinUx
        { 
            get { return this.minux; }
        }

        /// <summary>
        /// Reads the minimum Y-direction displacement induced by the case for the storey. 
        /// </summary>
        public double MinUy
        { 
            get { return this.minuy; }
        }

        /// <summary>
        /// Reads the reacting storey force inferred from stiffness, in local X direction. 
        /// </summary>
        public double ReducedFx
        { 
            get { return this.fx; }
        }

        /// <summary>
        /// Reads the reacting X direction force evaluated only for columns attached to the storey. 
        /// </summary>
        public double ReducedFxToColumns
        { 
            get { return this.fxToColumns; }
        }

        /// <summary>
        /// Reads the reacting [Fx] force evaluated only for walls attached to the storey. 
        /// </summary>
        public double ReducedFxToWalls
        { 
            get { return this.fxToWalls; }
        }

        /// <summary>
        /// Reads the reacting storey force inferred from stiffness, in local Y direction. 
        /// </summary>
        public double ReducedFy
        { 
            get { return this.fy; }
        }

        /// <summary>
        /// Reads the reacting [Fy] force evaluated only for columns attached to the storey. 
        /// </summary>
        public double ReducedFyToColumns
        { 
            get { return this.fyToColumns; }
        }

        /// <summary>
        /// Reads the reacting [Fy] force evaluated only for walls attached to the storey. 
        /// </summary>
        public double ReducedFyToWalls
        { 
            get { return this.fyToWalls; }
        }

        /// <summary>
        /// Reads the gravity storey force. 
        /// </summary>
        public double ReducedFz
        { 
            get { return this.fz; }
        }

        /// <summary>
        /// Reads the reacting [Fz] force evaluated only for columns attached to the storey. 
        /// </summary>
        public double ReducedFzToColumns
        { 
            get { return this.fzToColumns; }
        }

        /// <summary>
        /// Reads the reacting [Fz] force evaluated only for walls attached to the storey. 
        /// </summary>
        public double ReducedFzToWalls
        { 
            get { return this.fzToWalls; }
        }

        /// <summary>
        /// Reads the reacting storey moment inferred from stiffness, about local X axis. 
        /// </summary>
        public double ReducedMx
        { 
            get { return this.mx; }
        }

        /// <summary>
        /// Reads the reacting storey moment inferred from stiffness, about local Y axis. 
        /// </summary>
        public double ReducedMy
        { 
            get { return this.my; }
        }

        /// <summary>
        /// Reads the reacting storey moment [Mz] inferred from stiffness, about local Z axis. 
        /// </summary>
        public double ReducedMz
        { 
            get { return this.mz; }
        }
    }
}
