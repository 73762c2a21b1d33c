/*
 * Exposes the native identity library through static methods and static events. Init initializes
 * the native side and registers CallbackHandler, and DeInit removes it and shuts the native side
 * down, so the two bracket every other call. CallbackHandler turns each native notification into
 * GenericEvent plus, for six known event types, one typed event. The getter methods lend the
 * native side pinned byte buffers through IdSdkStringFixedBufferInitializer and read them back as
 * strings only on IDSDK_E_SUCCESS. They return the raw status code, so callers choose between
 * IsSuccess and ThrowIfNotSuccess, and all state is static and shared by the whole process.
 */
using System;
namespace Autodesk.IDSDK
{
    public class Client
    {
        /// <summary>
        /// Carries only the native status code of an event; which typed event raised it tells the
        /// subscriber the event type.
        /// </summary>
        public class TypedEventArgs
        {
            public TypedEventArgs(idsdk_status_code statusCode)
            {
                StatusCode = statusCode;
            }

            public idsdk_status_code StatusCode { get; }
        }

        /// <summary>
        /// Adds the event type so one GenericEvent subscriber can tell every native event apart,
        /// including types the switch in CallbackHandler does not map.
        /// </summary>
        public class GenericEventArgs : TypedEventArgs
        {
            public GenericEventArgs(idsdk_event_type eventType, idsdk_status_code statusCode) : base(statusCode)
            {
                EventType = eventType;
            }

            public idsdk_event_type EventType { get; }
        }

        /// <summary>
        /// These static events are process-wide: every subscriber sees every notification, the
        /// sender is always null, and handlers stay attached until removed. GenericEvent fires for
        /// every callback, before the matching typed event below.
        /// </summary>
        public static event EventHandler<GenericEventArgs> GenericEvent;
        public static event EventHandler<TypedEventArgs> LoggingOutEvent;
        public static event EventHandler<TypedEventArgs> LoginCompleteEvent;
        public static event EventHandler<TypedEventArgs> LogoutCompleteEvent;
        public static event EventHandler<TypedEventArgs> ServerChangedEvent;
        public static event EventHandler<TypedEventArgs> TokenAvailableEvent;
        public static event EventHandler<TypedEventArgs> TokenRefreshedEvent;
        /// <summary>
        /// Each constant is the total byte length given to native code as buffer_size, for example
        /// 4096 for tokens. The 512 user-name size is also used for the proxy fields and the
        /// version strings, and the token size is used for user_id.
        /// </summary>
        private const int IDSDK_BUFFER_SIZE_TOKEN = 4096;
        private const int IDSDK_BUFFER_SIZE_USER_FIRST_NAME = 512;
        private const int IDSDK_BUFFER_SIZE_USER_LAST_NAME = 512;
        private const int IDSDK_BUFFER_SIZE_USER_EMAIL = 512;
        private const int IDSDK_BUFFER_SIZE_ANALYTICS_ID = 512;
        private const int IDSDK_BUFFER_SIZE_USER_NAME = 512;
        private const int IDSDK_BUFFER_SIZE_URI = 2048;
        private const int IDSDK_BUFFER_SIZE_PROFILE = 8192;
        /// <summary>
        /// Only IDSDK_E_SUCCESS (1000) counts as success. Any other code, including
        /// IDSDK_E_TOKEN_REQUEST_IN_PROGRESS (1001), returns false.
        /// </summary>
        public static bool IsSuccess(idsdk_status_code statusCode)
        {
            return statusCode == idsdk_status_code.IDSDK_E_SUCCESS;
        }

        /// <summary>
        /// Turns any non-success code, 1001 included, into an IdSdkException that carries the code
        /// and the default exception message.
        /// </summary>
        public static void ThrowIfNotSuccess(idsdk_status_code statusCode)
        {
            if (!IsSuccess(statusCode))
            {
                throw new IdSdkException(statusCode);
            }
        }

        /// <summary>
        /// Held in a static field so the delegate handed to native code as a function pointer stays
        /// reachable and is not collected while registered. DeInit passes this same instance, so
        /// the removal matches the registration.
        /// </summary>
        private static idsdk_event_callback staticCallbackHandlerPtr = new idsdk_event_callback(CallbackHandler);
        /// <summary>
        /// The native library calls this for each event. clientData is ignored, and Init registers
        /// with IntPtr.Zero. An event type outside the six cases raises only GenericEvent. If a
        /// GenericEvent handler throws, the exception leaves here and the typed event is not
        /// raised.
        /// </summary>
        internal static void CallbackHandler(idsdk_event_type eventType, idsdk_status_code statusCode, IntPtr clientData)
        {
            GenericEvent?.Invoke(null, new GenericEventArgs(eventType, statusCode));
            switch (eventType)
            {
                case idsdk_event_type.IDSDK_EVENT_LOGGING_OUT:
                    LoggingOutEvent?.Invoke(null, new TypedEventArgs(statusCode));
                    break;
                case idsdk_event_type.IDSDK_EVENT_LOGIN_COMPLETE:
                    LoginCompleteEvent?.Invoke(null, new TypedEventArgs(statusCode));
                    break;
                case idsdk_event_type.IDSDK_EVENT_LOGOUT_COMPLETE:
                    LogoutCompleteEvent?.Invoke(null, new TypedEventArgs(statusCode));
                    break;
                case idsdk_event_type.IDSDK_EVENT_SERVER_CHANGED:
                    ServerChangedEvent?.Invoke(null, new TypedEventArgs(statusCode));
                    break;
                case idsdk_event_type.IDSDK_EVENT_TOKEN_AVAILABLE:
                    TokenAvailableEvent?.Invoke(null, new TypedEventArgs(statusCode));
                    break;
                case idsdk_event_type.IDSDK_EVENT_TOKEN_REFRESHED:
                    TokenRefreshedEvent?.Invoke(null, new TypedEventArgs(statusCode));
                    break;
            }
        }

        /// <summary>
        /// Registration is attempted only after idsdk_init succeeds; if idsdk_init fails, its code
        /// is returned and nothing is registered. A failed registration throws
        /// CallbackRegistrationException instead of returning, and idsdk_deinit is not called, so
        /// the native side stays initialized. Calling Init again calls idsdk_add_event_callback
        /// again with the same handler.
        /// </summary>
        public static idsdk_status_code Init()
        {
            idsdk_status_code initId = PInvokeWrapper.idsdk_init();
            if (IsSuccess(initId))
            {
                idsdk_status_code cbid = PInvokeWrapper.idsdk_add_event_callback(staticCallbackHandlerPtr, IntPtr.Zero);
                if (!IsSuccess(cbid))
                {
                    throw new CallbackRegistrationException(cbid);
                }
            }

            return initId;
        }

        /// <summary>
        /// Unregisters before deinitializing. If removal fails, it throws
        /// CallbackDeregistrationException and idsdk_deinit is never reached. Otherwise it returns
        /// the code from idsdk_deinit, not the one from the removal.
        /// </summary>
        public static idsdk_status_code DeInit()
        {
            idsdk_status_code cbid = PInvokeWrapper.idsdk_remove_event_callback(staticCallbackHandlerPtr);
            if (!IsSuccess(cbid))
            {
                throw new CallbackDeregistrationException(cbid);
            }

            idsdk_status_code deInitId = PInvokeWrapper.idsdk_deinit();
            return deInitId;
        }

        /// <summary>
        /// Reads one idsdk_api_status flag from native code; the four Is* methods below are
        /// fixed-key shortcuts to it.
        /// </summary>
        public static bool GetBoolean(idsdk_api_status key)
        {
            return PInvokeWrapper.idsdk_get_boolean(key);
        }

        public static bool IsInitialized()
        {
            return GetBoolean(idsdk_api_status.IDSDK_IS_INIT);
        }

        public static bool IsLoggedIn()
        {
            return GetBoolean(idsdk_api_status.IDSDK_IS_LOGGEDIN);
        }

        public static bool IsLoginValid()
        {
            return GetBoolean(idsdk_api_status.IDSDK_IS_LOGIN_VALID);
        }

        public static bool IsTokenExpired()
        {
            return GetBoolean(idsdk_api_status.IDSDK_IS_TOKEN_EXPIRED);
        }

        /// <summary>
        /// Returns an opaque native handle, or IntPtr.Zero, which SetProductConfig treats as
        /// failure.
        /// </summary>
        private static IntPtr CreateProductConfig(string client_id, string scope)
        {
            return PInvokeWrapper.idsdk_create_product_config(client_id, scope);
        }

        /// <summary>
        /// This setter and the two below return void, so a native failure to store a field cannot
        /// be seen by the caller.
        /// </summary>
        public static void SetProductLineName(IntPtr config, string product_line_name)
        {
            PInvokeWrapper.idsdk_set_product_line_name(config, product_line_name);
        }

        public static void SetProductReleaseId(IntPtr config, string product_release_id)
        {
            PInvokeWrapper.idsdk_set_product_release_id(config, product_release_id);
        }

        public static void SetProductBuildId(IntPtr config, string product_build_id)
        {
            PInvokeWrapper.idsdk_set_product_build_id(config, product_build_id);
        }

        /// <summary>
        /// Works in a fixed order: the initialized check, create, the three field setters, then
        /// idsdk_set_product_config for the given server. Before init it returns
        /// IDSDK_E_SDK_NOT_INITIALIZED without touching native state. A zero handle yields
        /// IDSDK_E_UNKNOWN_ERROR; otherwise the result is whatever idsdk_set_product_config
        /// returns.
        /// </summary>
        public static idsdk_status_code SetProductConfig(string clientId, string scope, string productLineName, string releaseId, string buildId, idsdk_server server)
        {
            if (!IsInitialized())
            {
                return idsdk_status_code.IDSDK_E_SDK_NOT_INITIALIZED;
            }
            IntPtr config = CreateProductConfig(clientId, scope);
            if (config == IntPtr.Zero)
            {
                return idsdk_status_code.IDSDK_E_UNKNOWN_ERROR;
            }
            SetProductLineName(config, productLineName);
            SetProductReleaseId(config, releaseId);
            SetProductBuildId(config, buildId);
            return PInvokeWrapper.idsdk_set_product_config(server, config);
        }

        public static idsdk_status_code SetServer(idsdk_server server)
        {
            return PInvokeWrapper.idsdk_set_server(server);
        }

        public static idsdk_environment GetEnvironment()
        {
            return PInvokeWrapper.idsdk_get_environment();
        }

        public static idsdk_server GetServer()
        {
            return PInvokeWrapper.idsdk_get_server();
        }

        public static idsdk_status_code Login()
        {
            return PInvokeWrapper.idsdk_login();
        }

        public static idsdk_status_code Logout(idsdk_logout_flags flags)
        {
            return PInvokeWrapper.idsdk_logout(flags);
        }

        /// <summary>
        /// This is the pattern shared by the buffer getters. A 4096-byte pinned buffer is wired
        /// into tokenString, the native call writes into it, and the text is read before the using
        /// block unpins it. On any non-success code, 1001 included, token is the empty string and
        /// the code is returned unchanged.
        /// </summary>
        public static idsdk_status_code GetToken(out string token)
        {
            idsdk_string tokenString = new idsdk_string();
            using (var x = new IdSdkStringFixedBufferInitializer(ref tokenString, IDSDK_BUFFER_SIZE_TOKEN))
            {
                idsdk_status_code tokenId = PInvokeWrapper.idsdk_get_token(ref tokenString);
                token = IsSuccess(tokenId) ? x.Value : "";
                return tokenId;
            }
        }

        public static idsdk_status_code SetHost(IntPtr handle)
        {
            return PInvokeWrapper.idsdk_set_host(handle);
        }

        public static idsdk_status_code SetProcessId(int process_id)
        {
            return PInvokeWrapper.idsdk_set_process_id(process_id);
        }

        /// <summary>
        /// Six pinned buffers are wired into the string fields of one local idsdk_user_info, and
        /// the whole struct goes to native code in a single call. On failure the strings are empty,
        /// loginState is false and loginExpireDay is 0. Callers must therefore check the returned
        /// code rather than infer failure from empty values.
        /// </summary>
        public static idsdk_status_code GetUserInfo(out bool loginState, out string userId, out string userFirstName, out string userLastName, out string userEmail, out string analyticsId, out string userName, out uint loginExpireDay)
        {
            idsdk_user_info userInfo = new idsdk_user_info();
            // The stacked using blocks dispose in reverse order, unpinning every buffer after the
            // reads below, even when an exception leaves the block.
            using (var userIdHolder = new IdSdkStringFixedBufferInitializer(ref userInfo.user_id, IDSDK_BUFFER_SIZE_TOKEN))
            using (var userEmailHolder = new IdSdkStringFixedBufferInitializer(ref userInfo.user_email, IDSDK_BUFFER_SIZE_USER_EMAIL))
            using (var userFirstNameHolder = new IdSdkStringFixedBufferInitializer(ref userInfo.user_first_name, IDSDK_BUFFER_SIZE_USER_FIRST_NAME))
            using (var userLastNameHolder = new IdSdkStringFixedBufferInitializer(ref userInfo.user_last_name, IDSDK_BUFFER_SIZE_USER_LAST_NAME))
            using (var analyticsIdHolder = new IdSdkStringFixedBufferInitializer(ref userInfo.analytics_id, IDSDK_BUFFER_SIZE_ANALYTICS_ID))
            using (var userNameHolder = new IdSdkStringFixedBufferInitializer(ref userInfo.user_name, IDSDK_BUFFER_SIZE_USER_NAME))
            {
                idsdk_status_code userInfoId = PInvokeWrapper.idsdk_get_user_info(ref userInfo);
                var success = IsSuccess(userInfoId);
                loginState = success ? userInfo.login_state : false;
                userId = success ? userIdHolder.Value : "";
                userEmail = success ? userEmailHolder.Value : "";
                userFirstName = success ? userFirstNameHolder.Value : "";
                userLastName = success ? userLastNameHolder.Value : "";
                analyticsId = success ? analyticsIdHolder.Value : "";
                userName = success ? userNameHolder.Value : "";
                loginExpireDay = (uint)(success ? userInfo.login_expire_day : 0);

                return userInfoId;
            }
        }
        
        /// <summary>
        /// Same pattern as GetToken with a 2048-byte buffer. destinationUri goes to native code as
        /// a narrow null-terminated string, and isEncoded goes as one byte.
        /// </summary>
        public static idsdk_status_code GetSessionUri(string destinationUri, bool isEncoded, out string sessionUri)
        {
            idsdk_string sessionUriStringBuffer = new idsdk_string();
            using (var x = new IdSdkStringFixedBufferInitializer(ref sessionUriStringBuffer, IDSDK_BUFFER_SIZE_URI))
            {
                idsdk_status_code tokenId = PInvokeWrapper.idsdk_get_session_uri(destinationUri, isEncoded, ref sessionUriStringBuffer);
                sessionUri = IsSuccess(tokenId) ? x.Value : "";
                return tokenId;
            }
        }
        /// <summary>
        /// Lets callers register their own delegate besides the one Init registers. The caller must
        /// keep that delegate referenced until it is removed, and must pass the same instance to
        /// RemoveEventCallback.
        /// </summary>
        public static idsdk_status_code AddEventCallback(idsdk_event_callback callback, IntPtr clientData)
        {
            return PInvokeWrapper.idsdk_add_event_callback(callback, clientData);
        }

        public static idsdk_status_code DispatchEvents()
        {
            return PInvokeWrapper.idsdk_dispatch_events();
        }

        public static idsdk_status_code RemoveEventCallback(idsdk_event_callback callback)
        {
            return PInvokeWrapper.idsdk_remove_event_callback(callback);
        }

        public static idsdk_status_code HasProxyInfo(string proxy_server, uint proxy_port)
        {
            return PInvokeWrapper.idsdk_has_proxy_info(proxy_server, proxy_port);
        }

        /// <summary>
        /// Looks up stored proxy settings for the given proxyServer and proxyPort, with a 512-byte
        /// buffer each for server, userName and password. On failure the strings are empty and port
        /// is 0.
        /// </summary>
        public static idsdk_status_code GetProxyInfo(string proxyServer, uint proxyPort, out string server, out string userName, out string password, out uint port)
        {
            idsdk_proxy_info proxyInfo = new idsdk_proxy_info();
            using (var userNameHolder = new IdSdkStringFixedBufferInitializer(ref proxyInfo.user_name, IDSDK_BUFFER_SIZE_USER_NAME))
            using (var passwordHolder = new IdSdkStringFixedBufferInitializer(ref proxyInfo.password, IDSDK_BUFFER_SIZE_USER_NAME))
            using (var serverHolder = new IdSdkStringFixedBufferInitializer(ref proxyInfo.server, IDSDK_BUFFER_SIZE_USER_NAME))
            {
                idsdk_status_code proxyInfoId = PInvokeWrapper.idsdk_get_proxy_info(ref proxyInfo, proxyServer, proxyPort);
                var success = IsSuccess(proxyInfoId);

                userName = success ? userNameHolder.Value : "";
                password = success ? passwordHolder.Value : "";
                server = success ? serverHolder.Value : "";
                port = success ? proxyInfo.port : 0;

                return proxyInfoId;
            }

        }

        /// <summary>
        /// No pinned buffers are used here: the strings ride in idsdk_proxy_info_input, and the
        /// marshaler copies them to native memory for the call. buffer_size is Length + 1 to count
        /// a terminator, so "proxy" (5 chars) sends 6. A null argument throws
        /// NullReferenceException at its Length, before any native call.
        /// </summary>
        public static idsdk_status_code SetProxyInfo(
            string server,
            string userName,
            string password,
            uint port)
        {
            idsdk_proxy_info_input proxyInfo = new idsdk_proxy_info_input();
            proxyInfo.server.buffer_size = server.Length + 1;
            proxyInfo.server.buffer = server;
            proxyInfo.user_name.buffer_size = userName.Length + 1;
            proxyInfo.user_name.buffer = userName;
            proxyInfo.password.buffer_size = password.Length + 1;
            proxyInfo.password.buffer = password;
            proxyInfo.port = port;
            idsdk_status_code proxyInfoId = PInvokeWrapper.idsdk_set_proxy_info(ref proxyInfo);

            return proxyInfoId;
        }

        public static idsdk_status_code ClearProxyInfo()
        {
            return PInvokeWrapper.idsdk_clear_proxy_info();
        }

        /// <summary>
        /// Same pattern as GetToken with the largest buffer, 8192 bytes.
        /// </summary>
        public static idsdk_status_code GetProfileInfo(out string profileInfo)
        {
            idsdk_string profileInfoString = new idsdk_string();
            using (var x = new IdSdkStringFixedBufferInitializer(ref profileInfoString, IDSDK_BUFFER_SIZE_PROFILE))
            {
                idsdk_status_code profileInfoid = PInvokeWrapper.idsdk_get_profile_info(ref profileInfoString);
                profileInfo = IsSuccess(profileInfoid) ? x.Value : "";
                return profileInfoid;
            }
        }

        /// <summary>
        /// Both version strings come from one native call that fills a single idsdk_versions
        /// struct, each through a 512-byte buffer. Both are empty unless that call succeeds.
        /// </summary>
        public static idsdk_status_code GetVersions(out string adminVersion, out string localVersion)
        {
            idsdk_versions versions = new idsdk_versions();
            using (var adminVersionHolder = new IdSdkStringFixedBufferInitializer(ref versions.admin_version, IDSDK_BUFFER_SIZE_USER_NAME))
            using (var localVersionHolder = new IdSdkStringFixedBufferInitializer(ref versions.local_version, IDSDK_BUFFER_SIZE_USER_NAME))
            {
                idsdk_status_code versionId = PInvokeWrapper.idsdk_get_versions(ref versions);
                var success = IsSuccess(versionId);
                
                adminVersion = success ? adminVersionHolder.Value : "";
                localVersion = success ? localVersionHolder.Value : "";

                return versionId;
            }
        }

        /// <summary>
        /// Same as GetToken except for the native entry point it calls.
        /// </summary>
        public static idsdk_status_code GetTokenBlocking(out string token)
        {
            idsdk_string tokenString = new idsdk_string();
            using (var x = new IdSdkStringFixedBufferInitializer(ref tokenString, IDSDK_BUFFER_SIZE_TOKEN))
            {
                idsdk_status_code tokenId = PInvokeWrapper.idsdk_get_token_blocking(ref tokenString);
                token = IsSuccess(tokenId) ? x.Value : "";
                return tokenId;
            }
        }

        /// <summary>
        /// timeoutMs is passed through unchecked, so zero or negative values reach native code as
        /// they are.
        /// </summary>
        public static idsdk_status_code QuitServerProcess(int timeoutMs)
        {
            return PInvokeWrapper.idsdk_quit_server_process(timeoutMs);
        }

        public static idsdk_status_code RefreshToken()
        {
            return PInvokeWrapper.idsdk_refresh_token();
        }
    }
}
