using LightboxCore;
using Autodesk.CoordinationModelDB;
using LightboxCore.Client;

namespace Autodesk.LightboxDB
{
    /// <summary>
    /// Class wrapping the configuration details needed to access AEC Data Model Api
    /// </summary>
    internal class ForgeAPIAccess : IForgeApiConfiguration
    {
        public string AccessToken
        {
            // A token is requested from Authenticator on every read.
            get { return Authenticator.GetToken(); }
        }

        public ServiceEnvironment Environment
        {
            get 
            {
                // The environment is re-evaluated on every read.
                return (Authenticator.Instance.IsUsingStagingServer()) ?
                    ServiceEnvironment.Staging : ServiceEnvironment.Production; 
            }
        }

        public double Timeout
        {
            get { return 60; }
        }
    }
}
