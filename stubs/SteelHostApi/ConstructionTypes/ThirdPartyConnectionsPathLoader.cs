// Stand-in for the steel host's modelling API: where joints of other vendors are loaded from (the user's setting).
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public static class ThirdPartyConnectionsPathLoader
    {
        /// <summary>The folder of other vendors' joints: the STEEL_HOST_JOINTS setting, null when unset.</summary>
        public static string JointPath { get; private set; }

        public static void UpdateJointPathFromUserData() => JointPath = System.Environment.GetEnvironmentVariable("STEEL_HOST_JOINTS");
    }
}
