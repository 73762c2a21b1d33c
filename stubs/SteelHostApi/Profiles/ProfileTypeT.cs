// Stand-in for the steel host's profile API: a parametric T section with its extra dimensions.
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeT : ProfileType
    {
        public ProfileTypeT() : base(eProfType.PT_T)
        {
        }

        public double H3 { get; set; }
        public double H4 { get; set; }
    }
}
