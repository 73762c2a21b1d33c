/*
 * Declares each entry point of one native library as a static extern method, naming the C function
 * explicitly through EntryPoint; the methods are internal and are called by Client. The attributes
 * fix how arguments cross the boundary. Strings are copied in as null-terminated narrow strings,
 * bools travel as a single byte, and enums and ints pass by value. A ref struct gives native code
 * the address of a caller-owned struct whose buffers it fills.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.IDSDK
{
    public static class PInvokeWrapper
    {
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_init")]
        internal static extern idsdk_status_code idsdk_init();

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_deinit")]
        internal static extern idsdk_status_code idsdk_deinit();

        /// <summary>
        /// The MarshalAs below makes the return a one-byte bool; without it, the default four-byte
        /// Win32 BOOL would be read.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_boolean")]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool idsdk_get_boolean(idsdk_api_status key);

        /// <summary>
        /// Both strings are [In] LPStr, so they are copied to temporary ANSI strings for the
        /// duration of the call and never copied back. The returned pointer is an opaque handle
        /// that Client passes to the setters below.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_create_product_config")]
        internal static extern IntPtr idsdk_create_product_config([In] [MarshalAs(UnmanagedType.LPStr)] string client_id, [In] [MarshalAs(UnmanagedType.LPStr)] string scope);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_product_line_name")]
        internal static extern void idsdk_set_product_line_name(IntPtr config, [In] [MarshalAs(UnmanagedType.LPStr)] string product_line_name);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_product_release_id")]
        internal static extern void idsdk_set_product_release_id(IntPtr config, [In] [MarshalAs(UnmanagedType.LPStr)] string product_release_id);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_product_build_id")]
        internal static extern void idsdk_set_product_build_id(IntPtr config, [In] [MarshalAs(UnmanagedType.LPStr)] string product_build_id);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_product_config")]
        internal static extern idsdk_status_code idsdk_set_product_config(idsdk_server server, IntPtr config);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_server")]
        internal static extern idsdk_status_code idsdk_set_server(idsdk_server server);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_environment")]
        internal static extern idsdk_environment idsdk_get_environment();

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_server")]
        internal static extern idsdk_server idsdk_get_server();

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_login")]
        internal static extern idsdk_status_code idsdk_login();

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_logout")]
        internal static extern idsdk_status_code idsdk_logout(idsdk_logout_flags flags);

        /// <summary>
        /// token is passed as a pointer to the struct. Native code writes into the memory that
        /// token.buffer points to, which must still be pinned at that moment.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_token", CharSet = CharSet.Auto)]
        internal static extern idsdk_status_code idsdk_get_token(ref idsdk_string token);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_host")]
        internal static extern idsdk_status_code idsdk_set_host(IntPtr handle);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_process_id")]
        internal static extern idsdk_status_code idsdk_set_process_id(int process_id);

        /// <summary>
        /// idsdk_user_info holds a bool, so the struct is not blittable, and the marshaler copies
        /// it in and back out around the call. The buffer pointers inside are copied as plain
        /// values, so native writes still land in the pinned arrays.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_user_info")]
        internal static extern idsdk_status_code idsdk_get_user_info(ref idsdk_user_info user_info);

        /// <summary>
        /// is_encoded crosses as a single byte, like the bool return of idsdk_get_boolean.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_session_uri")]
        internal static extern idsdk_status_code idsdk_get_session_uri([In] [MarshalAs(UnmanagedType.LPStr)] string destination_uri, [MarshalAs(UnmanagedType.I1)] bool is_encoded, ref idsdk_string session_uri);

        /// <summary>
        /// The delegate is converted to a native function pointer that stays valid only while the
        /// delegate object is reachable, which is why Client keeps its handler in a static field.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_add_event_callback")]
        internal static extern idsdk_status_code idsdk_add_event_callback(idsdk_event_callback callback, IntPtr clientData);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_dispatch_events")]
        internal static extern idsdk_status_code idsdk_dispatch_events();

        /// <summary>
        /// Marshaling the same delegate instance again yields the same function pointer that the
        /// add call received, so removal must be given that instance.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_remove_event_callback")]
        internal static extern idsdk_status_code idsdk_remove_event_callback(idsdk_event_callback callback);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_has_proxy_info")]
        internal static extern idsdk_status_code idsdk_has_proxy_info([In] [MarshalAs(UnmanagedType.LPStr)] string proxy_server, uint proxy_port);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_proxy_info")]
        internal static extern idsdk_status_code idsdk_get_proxy_info(ref idsdk_proxy_info proxy_info, [In] [MarshalAs(UnmanagedType.LPStr)] string proxy_server, uint proxy_port);

        /// <summary>
        /// The string fields of idsdk_proxy_info_input are marshaled to native strings for the call
        /// and released afterwards.
        /// </summary>
        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_set_proxy_info")]
        internal static extern idsdk_status_code idsdk_set_proxy_info(ref idsdk_proxy_info_input proxy_info);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_clear_proxy_info")]
        internal static extern idsdk_status_code idsdk_clear_proxy_info();

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_profile_info")]
        internal static extern idsdk_status_code idsdk_get_profile_info(ref idsdk_string profile_info);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_versions")]
        internal static extern idsdk_status_code idsdk_get_versions(ref idsdk_versions version_info);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_get_token_blocking")]
        internal static extern idsdk_status_code idsdk_get_token_blocking(ref idsdk_string token);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_quit_server_process")]
        internal static extern idsdk_status_code idsdk_quit_server_process(int timeout_ms);

        [DllImport("JalranixIdentitySDK.dll", EntryPoint = "idsdk_refresh_token")]
        internal static extern idsdk_status_code idsdk_refresh_token();
    }
}
