namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Provides access to settings and options related to external data manager command.
    /// </summary>
    public static class ExternalDataManagerCommands
    {
        /// <summary>
        /// Each getter returns a new ExternalDataManagerCommandId. Compare them with == or !=,
        /// which match by Guid, not by reference.
        /// </summary>
        public static class BuiltInExternalDataManagerCommands
        {
            /// <summary>
            /// Represents the Add External Data External Data command.
            /// Value: BuiltInExternalDataManagerCommands.Add
            /// </summary>
            public static ExternalDataManagerCommandId Add
            {
                // The id string has eleven comma-separated hex fields. Any edit changes the
                // command identity.
                get { return new ExternalDataManagerCommandId("0xee9720eb, 0x6bd9, 0x4829, 0x82, 0xf1, 0x92, 0x2f, 0x86, 0x32, 0x9d, 0x84"); }
            }

            /// <summary>
            /// Represents the Import External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.Import
            /// </summary>
            public static ExternalDataManagerCommandId Import
            {
                // Must stay distinct from the other command ids, since == matches commands purely
                // by Guid.
                get { return new ExternalDataManagerCommandId("0x7b5b0047, 0xb86a, 0x438c, 0xa2, 0x15, 0x7a, 0x41, 0x4c, 0xf1, 0x9f, 0x30"); }
            }

            /// <summary>
            /// Represents the Manage Worksets External Data command.
            /// Value: BuiltInExternalDataManagerCommands.ManageWorksets
            /// </summary>
            public static ExternalDataManagerCommandId ManageWorksets
            {
                get { return new ExternalDataManagerCommandId("0xa23d1e6f, 0xdc1a, 0x4c4d, 0x84, 0x74, 0xb9, 0x47, 0x49, 0xb9, 0x97, 0x5c"); }
            }

            /// <summary>
            /// Represents the Place Instance External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.PlaceInstance
            /// </summary>
            public static ExternalDataManagerCommandId PlaceInstance
            {
                get { return new ExternalDataManagerCommandId("0xabca6641, 0xa801, 0x4b39, 0xb8, 0x9f, 0xc0, 0x1d, 0x5e, 0xb9, 0x9f, 0xb6"); }
            }

            /// <summary>
            /// Represents the Reload External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.Reload
            /// </summary>
            public static ExternalDataManagerCommandId Reload
            {
                // Some fields carry a leading zero, as in 0x09. The value is read as hex, so the
                // padding does not change the id.
                get { return new ExternalDataManagerCommandId("0xcf8d8c3d, 0x48f5, 0x41ab, 0x92, 0x52, 0xef, 0x09, 0x20, 0x8f, 0xa9, 0x41"); }
            }

            /// <summary>
            /// Represents the Reload From External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.ReloadFrom
            /// </summary>
            public static ExternalDataManagerCommandId ReloadFrom
            {
                get { return new ExternalDataManagerCommandId("0x5848fb11, 0x7961, 0x4edb, 0xa7, 0x49, 0xe5, 0x81, 0xf3, 0x32, 0x10, 0x94"); }
            }

            /// <summary>
            /// Represents the Remove External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.Remove
            /// </summary>
            public static ExternalDataManagerCommandId Remove
            {
                get { return new ExternalDataManagerCommandId("0x36b297e5, 0xc6de, 0x452d, 0x97, 0xc1, 0x4b, 0x23, 0x4a, 0xa6, 0x2d, 0xbf"); }
            }

            /// <summary>
            /// Represents the Show External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.Show
            /// </summary>
            public static ExternalDataManagerCommandId Show
            {
                get { return new ExternalDataManagerCommandId("0xaee573de, 0x5854, 0x4106, 0xaf, 0x4c, 0x87, 0xa5, 0xdb, 0x48, 0x90, 0x0c"); }
            }

            /// <summary>
            /// Represents the Unload External Data manager command.
            /// Value: BuiltInExternalDataManagerCommands.Unload
            /// </summary>
            public static ExternalDataManagerCommandId Unload
            {
                // Changing this string silently remaps Unload to a different command id.
                get { return new ExternalDataManagerCommandId("0xc1058c3f, 0x9fa3, 0x4537, 0xbc, 0x96, 0x62, 0x19, 0x7f, 0xf9, 0x1a, 0x1e"); }
            }
        }
    }
}
