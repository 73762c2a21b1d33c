/*
 * Mirrors the native library's enums, structs and callback signature in C#. Each numeric value and
 * each struct field order must match the native definitions, because they cross the boundary as
 * raw integers and raw memory.
 */
using System;
using System.Runtime.InteropServices;


namespace Autodesk.IDSDK
{
    /// <summary>
    /// Keys accepted by idsdk_get_boolean; each of the four is used by one of Client's Is* helpers.
    /// </summary>
    public enum idsdk_api_status
    {
        IDSDK_IS_INIT = 1,
        IDSDK_IS_LOGGEDIN = 2,
        IDSDK_IS_LOGIN_VALID = 3,
        IDSDK_IS_TOKEN_EXPIRED = 4,
    }

    public enum idsdk_environment
    {
        IDSDK_NO_ENVIRONMENT = -1,
        IDSDK_COMMERCIAL = 0,
        IDSDK_FEDERAL_US = 1,
    }

    /// <summary>
    /// Signature native code uses to report events; Client.CallbackHandler matches it.
    /// </summary>
    public delegate void idsdk_event_callback(idsdk_event_type param0, idsdk_status_code param1, IntPtr clientData);

    public enum idsdk_event_type
    {
        IDSDK_EVENT_LOGIN_COMPLETE = 0,
        IDSDK_EVENT_LOGOUT_COMPLETE = 1,
        IDSDK_EVENT_TOKEN_REFRESHED = 2,
        IDSDK_EVENT_SERVER_CHANGED = 3,
        IDSDK_EVENT_TOKEN_AVAILABLE = 4,
        IDSDK_EVENT_LOGGING_OUT = 5,
    }

    /// <summary>
    /// Each value is a single bit, 2^28 and 2^29; Logout passes the chosen value through unchanged.
    /// </summary>
    public enum idsdk_logout_flags
    {
        IDSDK_LOGOUT_MODE_SILENT = 268435456,
        IDSDK_LOGOUT_MODE_BROWSER = 536870912,
    }

    /// <summary>
    /// This is the output form: caller-allocated byte buffers that native code fills, as in
    /// GetProxyInfo. No StructLayout is needed, since C# structs are sequential by default.
    /// </summary>
    public struct idsdk_proxy_info
    {
        public idsdk_string server;
        public idsdk_string user_name;
        public idsdk_string password;
        public uint port;
    }

    /// <summary>
    /// This is the input form, holding managed strings that the marshaler copies into native
    /// memory, as in SetProxyInfo.
    /// </summary>
    public struct idsdk_proxy_info_input
    {
        public idsdk_string_input server;
        public idsdk_string_input user_name;
        public idsdk_string_input password;
        public uint port;
    }

    public enum idsdk_server
    {
        IDSDK_NO_SERVER = -1,
        IDSDK_PRODUCTION_SERVER = 0,
        IDSDK_STAGING_SERVER = 1,
        IDSDK_DEVELOPMENT_SERVER = 2,
    }

    /// <summary>
    /// Client's IsSuccess accepts only IDSDK_E_SUCCESS; every other member, 1001 included, counts
    /// as failure there.
    /// </summary>
    public enum idsdk_status_code
    {
        IDSDK_E_SUCCESS = 1000,
        IDSDK_E_TOKEN_REQUEST_IN_PROGRESS = 1001,
        IDSDK_E_SDK_NOT_INITIALIZED = 2000,
        IDSDK_E_LOGOUT_FAILURE = 3000,
        IDSDK_E_MISSING_LOG_CONFIG = 3001,
        IDSDK_E_NO_PRODUCT_CONFIG_FOUND = 3002,
        IDSDK_E_MISSING_SERVER_CONFIG = 3003,
        IDSDK_E_INTERNAL_FAILURE = 3004,
        IDSDK_E_IDSDK_CLIENT_OBJECT_INVALID = 3005,
        IDSDK_E_INVALID_CLIENT_ID = 3006,
        IDSDK_E_NETWORK_ERROR = 3007,
        IDSDK_E_NETWORK_BAD_REQUEST = 3008,
        IDSDK_E_NETWORK_UNAUTHORIZED_REQUEST = 3009,
        IDSDK_E_NETWORK_PROXY_AUTHENTICATION = 3010,
        IDSDK_E_REQUEST_TIMEOUT = 3011,
        IDSDK_E_SERVER_ERROR = 3012,
        IDSDK_E_NETWORK_AUTHORIZATION = 3013,
        IDSDK_E_UNSUPPORTED_BROWSER = 3014,
        IDSDK_E_OBSERVER_MISSING = 3015,
        IDSDK_E_USER_NOT_LOGGED_IN = 3016,
        IDSDK_E_INSUFFICIENT_BUFFER_SIZE = 3017,
        IDSDK_E_INVALID_HOST = 3018,
        IDSDK_E_LOGIN_IN_PROGRESS_OPERATION_FAIL = 3019,
        IDSDK_E_INVALID_PROCESS_ID = 3020,
        IDSDK_E_OS_NOT_SUPPORTED = 3021,
        IDSDK_E_TOKEN_EXPIRED = 3022,
        IDSDK_E_USER_CANCELLED = 3024,
        IDSDK_E_USER_RUNNING_AS_SYSTEM = 3025,
        IDSDK_E_TOKEN_EMPTY = 3026,
        IDSDK_E_REFRESH_TOKEN_THROTTLED = 3027,
        IDSDK_E_USER_LOGGINGOUT = 3028,
        IDSDK_E_VERSION_BUFFER_NOT_PROVIDED = 3041,
        IDSDK_E_PROXY_BUFFER_NOT_PROVIDED = 3047,
        IDSDK_E_PROXY_DATA_NOT_FOUND = 3048,
        IDSDK_E_PROXY_DATA_NOT_FOUND_FOR_INPUT_SERVER = 3049,
        IDSDK_E_PROXY_SERVER_NOT_SET = 3050,
        IDSDK_E_PROXY_USER_NOT_SET = 3051,
        IDSDK_E_PROXY_PORT_INCORRECT = 3052,
        IDSDK_E_PROXY_USER_CANCELLED_CREDENTIALS_DIALOG = 3053,
        IDSDK_E_PROFILE_EMPTY = 3060,
        IDSDK_E_PROFILE_INFO_INVALID = 3064,
        IDSDK_E_SESSION_EXPIRED = 3065,
        IDSDK_E_NO_WEBVIEW2_INSTALLED = 3070,
        IDSDK_E_API_NOT_SUPPORTED = 3071,
        IDSDK_E_QUIT_SERVER_PROCESS_FAILED = 3080,
        IDSDK_E_UNKNOWN_ERROR = 4000,
    }

    /// <summary>
    /// The pointer comes first, then its byte capacity, which is the full pinned array length, for
    /// example 4096 for a token. The struct owns nothing; the memory belongs to whoever pinned it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct idsdk_string
    {
        public byte* buffer;
        public int buffer_size;
    }

    /// <summary>
    /// Unlike idsdk_string, the buffer is a managed string, and this struct is used for data going
    /// into native code.
    /// </summary>
    public struct idsdk_string_input
    {
        public string buffer;
        public int buffer_size;
    }

    /// <summary>
    /// login_state is one byte wide, and the field order below is the layout native code fills.
    /// GetUserInfo wires a pinned buffer into each of the six string fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct idsdk_user_info
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool login_state;
        public idsdk_string user_id;
        public idsdk_string user_first_name;
        public idsdk_string user_last_name;
        public idsdk_string user_email;
        public idsdk_string analytics_id;
        public idsdk_string user_name;
        public uint login_expire_day;
    }
}
