using DSCROOTSCOMLib;

namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// The units a report shows its values in, and whether trailing zeros are dropped.
    /// </summary>
    public class BomUnits
    {
        public UnitsSet UnitsManager = new UnitsSet();
        public bool TrimLastZeros = true;
    }
}
