namespace Autodesk.Revit.UI
{
    /// <summary>
    /// DockablePanes is the namespace that contains built in dockable panes.
    /// </summary>
    public static class DockablePanes
    {
        /// <summary>
        /// Each getter builds a new DockablePaneId on every call, so compare ids by value and never
        /// by reference.
        /// </summary>
        public static class BuiltInDockablePanes
        {
            /// <summary>
            /// Represents the name of the Autodesk Assistant pane.
            /// Value: BuiltInDockablePanes.AutodeskAssistant
            /// </summary>
            public static DockablePaneId AutodeskAssistant
            {
                // The id is passed as a string of eleven comma-separated hex fields. Changing any
                // field yields a different pane id.
                get { return new DockablePaneId("0x3e852507, 0x4f81, 0x4234, 0xb0, 0xd8, 0x15, 0xc6, 0x1c, 0xa8, 0xa2, 0x61"); }
            }

            /// <summary>
            /// Represents the name of the Content Delivery Browser pane.
            /// Value: BuiltInDockablePanes.ContentDelivery
            /// </summary>
            public static DockablePaneId ContentDelivery
            {
                get { return new DockablePaneId("0x8e0858a8, 0xd479, 0x4816, 0xa7, 0x13, 0xe3, 0xaf, 0x24, 0x4c, 0x3e, 0x4f"); }
            }

            /// <summary>
            /// Represents the name of the Element View panel.
            /// Value: BuiltInDockablePanes.ElementView
            /// </summary>
            public static DockablePaneId ElementView
            {
                get { return new DockablePaneId("0x5f66a42b, 0xc1d2, 0x492f, 0xb3, 0x3d, 0x18, 0x17, 0xf0, 0x5b, 0x6d, 0x6d"); }
            }

            /// <summary>
            /// Represents the name of the Fabrication Part Browser pane.
            /// Value: BuiltInDockablePanes.FabricationPartBrowser
            /// </summary>
            public static DockablePaneId FabricationPartBrowser
            {
                get { return new DockablePaneId("0xd93b70b5, 0xd3e5, 0x400d, 0x99, 0x8e, 0x1, 0x27, 0x77, 0xd9, 0x32, 0x5a"); }
            }

            /// <summary>
            /// Represents the name of the Forma Analysis Pane UI.
            /// Value: BuiltInDockablePanes.FormaAnalysisBrowser
            /// </summary>
            public static DockablePaneId FormaAnalysisBrowser
            {
                get { return new DockablePaneId("0xa538bedb, 0xf18c, 0x4b99, 0xa5, 0xe9, 0xc, 0x7b, 0x39, 0xb8, 0xbe, 0x9b"); }
            }

            /// <summary>
            /// Represents the name of the Forma Wind Analysis ML Pane UI.
            /// Value: BuiltInDockablePanes.FormaWindAnalysisML
            /// </summary>
            public static DockablePaneId FormaWindAnalysisML
            {
                get { return new DockablePaneId("0xf3a78fd8, 0xa97f, 0x420f, 0xb8, 0xb0, 0xe, 0xae, 0x33, 0x85, 0x2e, 0x68"); }
            }

            /// <summary>
            /// Represents the name of the Host/Link Navigator pane.
            /// Value: BuiltInDockablePanes.HostByLinkNavigator
            /// </summary>
            public static DockablePaneId HostByLinkNavigator
            {
                get { return new DockablePaneId("0x1e9103f5, 0x11, 0x48b2, 0x87, 0x11, 0x31, 0x1a, 0xea, 0x43, 0xb4, 0x9e"); }
            }

            /// <summary>
            /// Represents the name of the MEP Sizing Calculator Pane UI.
            /// Value: BuiltInDockablePanes.MEPSizingCalculator
            /// </summary>
            public static DockablePaneId MEPSizingCalculator
            {
                // This string differs from the FabricationPartBrowser id only in the two bytes
                // after the third group. Keep those bytes distinct, or the two panes share one id.
                get { return new DockablePaneId("0xd93b70b5, 0xd3e5, 0x400d, 0x11, 0x11, 0x1, 0x27, 0x77, 0xd9, 0x32, 0x5a"); }
            }

            /// <summary>
            /// Represents the name of the P&amp;ID Modeler Browser Pane.
            /// Value: BuiltInDockablePanes.PnIdModelerBrowser
            /// </summary>
            public static DockablePaneId PnIdModelerBrowser
            {
                get { return new DockablePaneId("0x88f34112, 0xff0a, 0x4f8f, 0x81, 0x2f, 0xfd, 0xa9, 0xaa, 0xcc, 0x70, 0xd7"); }
            }

            /// <summary>
            /// Represents the name of the project browser.
            /// Value: BuiltInDockablePanes.ProjectBrowser
            /// </summary>
            public static DockablePaneId ProjectBrowser
            {
                // This is the same string ViewBrowser uses, so both properties produce equal ids.
                // Changing one without the other makes them diverge.
                get { return new DockablePaneId("0x8a36ab57, 0xf45b, 0x4e83, 0xbf, 0xa0, 0xfb, 0xc3, 0xac, 0xf4, 0x01, 0xef"); }
            }

            /// <summary>
            /// Represents the name of the properties palette.
            /// Value: BuiltInDockablePanes.PropertiesPalette
            /// </summary>
            public static DockablePaneId PropertiesPalette
            {
                get { return new DockablePaneId("0x26adc649, 0xbac2, 0x4df6, 0x84, 0x5b, 0x8a, 0xe, 0xfc, 0xf4, 0x96, 0x70"); }
            }

            /// <summary>
            /// Represents the name of the Rebar Browser pane.
            /// Value: BuiltInDockablePanes.RebarBrowser
            /// </summary>
            public static DockablePaneId RebarBrowser
            {
                get { return new DockablePaneId("0xfda69a57, 0x1e3f, 0x4e59, 0xb1, 0x94, 0x1, 0x39, 0xfc, 0xbb, 0xf4, 0x53"); }
            }

            /// <summary>
            /// Represents the name of the SharedViews browser pane.
            /// Value: BuiltInDockablePanes.SharedViews
            /// </summary>
            public static DockablePaneId SharedViews
            {
                get { return new DockablePaneId("0x534b6dbb, 0x1ffe, 0x426e, 0xaf, 0x85, 0x9d, 0x73, 0x85, 0x93, 0xd1, 0xf4"); }
            }

            /// <summary>
            /// Represents the name of the System Navigator pane.
            /// Value: BuiltInDockablePanes.SystemNavigator
            /// </summary>
            public static DockablePaneId SystemNavigator
            {
                get { return new DockablePaneId("0x9ebc3585, 0x452c, 0x4e36, 0x8c, 0xdc, 0xcd, 0x61, 0xa8, 0xe, 0x6a, 0xf7"); }
            }

            /// <summary>
            /// Represents the name of the view browser pane.
            /// Value: BuiltInDockablePanes.ViewBrowser
            /// </summary>
            public static DockablePaneId ViewBrowser
            {
                // This is identical to the ProjectBrowser string. Both names resolve to one pane
                // id.
                get { return new DockablePaneId("0x8a36ab57, 0xf45b, 0x4e83, 0xbf, 0xa0, 0xfb, 0xc3, 0xac, 0xf4, 0x01, 0xef"); }
            }
        }
    }
}
