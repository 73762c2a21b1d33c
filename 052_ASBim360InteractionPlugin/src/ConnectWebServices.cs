/*
 * Wraps a native web services module through P/Invoke, exposing login, logout, login status, user
 * profile strings and a service entitlement check as static methods. The static constructor loads
 * the module through DynamicLinker when it is not yet loaded. It also reads an environment
 * variable naming a login whose entitlement check is answered locally. The string getters give the
 * native side a fixed-capacity buffer and return what it wrote.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;
using Autodesk.AutoCAD.Runtime.SystemObjects;

namespace ASBim360InteractionPlugin
{
    public class ConnectWebServices
    {
        [DllImport("AcConnectWebServices.arx")]
        static extern bool AcConnectWebServicesLogin();

        [DllImport("AcConnectWebServices.arx")]
        static extern bool AcConnectWebServicesLogout();

        [DllImport("AcConnectWebServices.arx")]
        static extern bool AcConnectWebServicesIsLoggedIn();

        /// <summary>
        /// CharSet.Unicode marshals the StringBuilder as a writable UTF-16 buffer; the int passed
        /// with it is the buffer's capacity.
        /// </summary>
        [DllImport("AcConnectWebServices.arx", CharSet = CharSet.Unicode)]
        static extern void AcConnectWebServicesGetUserId(StringBuilder userId, int size);

        [DllImport("AcConnectWebServices.arx", CharSet = CharSet.Unicode)]
        static extern void AcConnectWebServicesGetLoginUserName(StringBuilder userName, int size);

        [DllImport("AcConnectWebServices.arx", CharSet = CharSet.Unicode)]
        static extern void AcConnectWebServicesGetUserFirstName(StringBuilder firstName, int size);

        [DllImport("AcConnectWebServices.arx", CharSet = CharSet.Unicode)]
        static extern void AcConnectWebServicesGetUserLastName(StringBuilder lastName, int size);

        [DllImport("AcConnectWebServices.arx", CharSet = CharSet.Unicode)]
        static extern void AcConnectWebServicesGetUserEmail(StringBuilder userEmail, int size);

        /// <summary>
        /// The urn goes out as a UTF-16 string, and GetServiceEntitlement casts the int result to
        /// ServiceEntitlement.
        /// </summary>
        [DllImport("AcConnectWebServices.arx")]
        static extern int AcConnectWebServicesGetServiceEntitlement2(
            [MarshalAs(UnmanagedType.LPWStr)] string urn);

        /// <summary>
        /// Capacity, in characters, of every buffer handed to the native string getters.
        /// </summary>
        const int MAX_PATH = 260;

        /// <summary>
        /// Null when the variable is unset; GetLoginUserName always returns a string, so null never
        /// matches and the native check runs.
        /// </summary>
        static readonly string TestLoginUserName;
        static ConnectWebServices()
        {
            TestLoginUserName = Environment.GetEnvironmentVariable("B360STGUSERNAME");
            // Loading happens once, in the static constructor, which runs before any wrapper
            // method is first used.
            if (!DynamicLinker.IsModuleLoaded("AcConnectWebServices.arx"))
            {
                DynamicLinker.LoadModule("AcConnectWebServices.arx", false, true);
            }
        }
        public static bool Login()
        {
            return AcConnectWebServicesLogin();
        }

        public static bool Logout()
        {
            return AcConnectWebServicesLogout();
        }

        public static bool IsLoggedIn()
        {
            return AcConnectWebServicesIsLoggedIn();
        }

        public static string GetLoginUserId()
        {
            // The buffer is created with MAX_PATH capacity and the same value is passed as the
            // size, so the native writer and the buffer agree on the limit.
            StringBuilder userId = new StringBuilder(MAX_PATH);
            AcConnectWebServicesGetUserId(userId, MAX_PATH);
            return userId.ToString();
        }

        public static string GetLoginUserName()
        {
            StringBuilder userName = new StringBuilder(MAX_PATH);
            AcConnectWebServicesGetLoginUserName(userName, MAX_PATH);
            return userName.ToString();
        }

        public static string GetUserFirstName()
        {
            StringBuilder firstName = new StringBuilder(MAX_PATH);
            AcConnectWebServicesGetUserFirstName(firstName, MAX_PATH);
            return firstName.ToString();
        }

        public static string GetUserLastName()
        {
            StringBuilder lastName = new StringBuilder(MAX_PATH);
            AcConnectWebServicesGetUserLastName(lastName, MAX_PATH);
            return lastName.ToString();
        }

        public static string GetUserEmail()
        {
            StringBuilder userEmail= new StringBuilder(MAX_PATH);
            AcConnectWebServicesGetUserEmail(userEmail, MAX_PATH);
            return userEmail.ToString();
        }

        public static ServiceEntitlement GetServiceEntitlement(string urn = DefaultEntitlementString)
        {
            // Reads the native login name first; when it equals the test login, Entitled is
            // returned without the native entitlement query.
            if (GetLoginUserName() == TestLoginUserName)
            {
                // assume entitlement on staging for the test login
                return ServiceEntitlement.Entitled;
            }
            return (ServiceEntitlement)AcConnectWebServicesGetServiceEntitlement2(urn);
        }

        /// <summary>
        /// True only for Entitled; NotEntitled, ConnectionFailure and any other value all give
        /// false.
        /// </summary>
        public static bool HasServiceEntitlement(string urn = DefaultEntitlementString)
        {
            return GetServiceEntitlement(urn) == ServiceEntitlement.Entitled;
        }

        public const string DefaultEntitlementString = "urn:autodesk.com:services:collabcivil3d";
    }
}
