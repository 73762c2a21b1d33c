// Stand-in for the precast library: ItDowelsAndTubesSettings, what the dowels-and-tubes dialog asks for.
using System.Collections.Generic;

namespace Jalranix.RPCA.PrecastWall.DowelsAndTubes
{
    public class ItDowelsAndTubesSettings
    {
        public bool createTopParts;
        public bool createBottomParts;
        public RpcaLayoutRule rule;
        public double edgeDistance;
        public double ruleMaxDistance;
        public int ruleNumber;
        public Dictionary<double, ItDowelsAndTubesSetting> settings = new Dictionary<double, ItDowelsAndTubesSetting>();
    }
}
