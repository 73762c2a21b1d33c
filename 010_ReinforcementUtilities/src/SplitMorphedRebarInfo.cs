/*
 * Holds data for splitting a morphed rebar into two rebar sets: the target bar, each set's offset
 * from the target edge, whether each set meets a fillet, and two target indices that default to
 * -1.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Linq;

namespace ReinforcementUtilities
{
    //--------------------------------------------
    internal class SplitMorphedRebarInfo
    {
        public Rebar targetBar = null;
        public double offsetFromTargetEdgeForFirstRebar = 0.0;
        public double offsetFromTargetEdgeForSecondRebar = 0.0; //Distance from target edge to fillet on second rebar.
        public bool isFirstRebarSetEndingOnFillet = false;
        public bool isSecondRebarSetStartingOnFillet = false;
        public int endOfFirstRebarSetTargetIndex = -1;
        public int startOfSecondRebarTargetIndex = -1;
    }
}
