// Stand-in for the steel host's profile API: a parametric I section with its extra dimension.
namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileTypeI : ProfileType
    {
        public ProfileTypeI() : base(eProfType.PT_I)
        {
        }

        public double H3 { get; set; }
    }
}
