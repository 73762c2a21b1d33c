using System;

namespace JointDesignUtils
{
    /// <summary>The joint-calculation tables of the host's database: safety factors, weld factors, element names.</summary>
    public class AstorJointsCalculation
    {
        public static AstorJointsCalculation Instance { get; } = new AstorJointsCalculation();

        public double getPartialSafetyFactors(string name)
        {
            return HostTables.Double("SELECT Value FROM JointSafetyFactors WHERE Name = $n", "safety factor " + name, ("$n", name));
        }

        /// <summary>The correlation factor betaW of a fillet weld for the weaker connected material.</summary>
        public double getFilletWeldCorrelationFactorBeta(string material)
        {
            return HostTables.Double("SELECT Beta FROM JointMaterials WHERE Name = $n", "betaW of " + material, ("$n", material));
        }

        public string getWeldName(int id) { return ElementName("Weld", id); }
        public string getBoltName(int id) { return ElementName("Bolt", id); }

        private static string ElementName(string kind, int id)
        {
            return Convert.ToString(HostTables.Value("SELECT Name FROM JointElementNames WHERE Kind = $k AND Id = $i", ("$k", kind), ("$i", id))) ?? id.ToString();
        }
    }
}
