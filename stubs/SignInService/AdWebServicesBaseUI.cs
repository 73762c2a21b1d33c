// Stand-in for the host's sign-in service: AdWebServicesBaseUI, the interactive sign-in. There is no sign-in screen here, so it succeeds only for a session already signed in and not run out.
namespace Autodesk.Revit
{
    public class AdWebServicesBaseUI
    {
        private static readonly AdWebServicesBaseUI s_instance = new AdWebServicesBaseUI();

        public static AdWebServicesBaseUI GetInstance() => s_instance;

        /// <summary>Shows the sign-in screen; here nobody is at the screen, as when the user closes it.</summary>
        public bool Login()
        {
            AdWebServicesBase session = AdWebServicesBase.GetInstance();
            return session.IsLoggedIn() && !session.IsLoginExpired();
        }
    }
}
