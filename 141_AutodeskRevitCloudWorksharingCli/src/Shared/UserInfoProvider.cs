/*
 * Implements IUserInfoProvider by asking the AdWebServicesBase instance each time a getter is
 * called. Nothing is cached here, so every call returns what the instance reports at that moment.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudWorksharing.Shared;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Concrete implementation of <see cref="IUserInfoProvider"/>: the session's signed-in user.
    /// </summary>
    public class UserInfoProvider : IUserInfoProvider
    {
        private readonly Application _application;

        public UserInfoProvider(Application application)
        {
            _application = application;
        }

        /// <inheritdoc />
        public string GetUserId() => AdWebServicesBase.GetInstance().GetUserId();

        /// <inheritdoc />
        public string GetUserName() => AdWebServicesBase.GetInstance().GetLoginUserName();
    }
}
