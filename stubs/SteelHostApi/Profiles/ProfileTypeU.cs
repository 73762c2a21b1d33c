// Stand-in for the steel host's profile API: a parametric U section with its extra dimension.
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeU : ProfileType
    {
        public ProfileTypeU() : base(eProfType.PT_U)
        {
        }

        public double H3 { get; set; }
    }
}
