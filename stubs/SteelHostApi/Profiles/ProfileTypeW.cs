// Stand-in for the steel host's profile API: a parametric W section with its extra dimension.
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeW : ProfileType
    {
        public ProfileTypeW() : base(eProfType.PT_W)
        {
        }

        public double R3 { get; set; }
    }
}
