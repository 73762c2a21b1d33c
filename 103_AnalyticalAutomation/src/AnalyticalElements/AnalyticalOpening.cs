/*
 * Wraps an analytical opening that already exists in Revit so Dynamo can read it, exposing its
 * outer contour as a surface. The constructor hands setup to SafeInit, which stores the Revit
 * object together with its id and unique id. The Surface getter reads the stored opening each time
 * it is called and returns null once that opening is no longer valid.
 */
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using DynamoRevitExtensionsTeltaLia.RvtExt;
using DynamoServices;
using RevitElement = Revit.Elements.Element;

namespace AnalyticalAutomation.AnalyticalElements
{
    /// <summary>
    /// Represents analytical elements inside some other analytical element, warnings that appear in analytical model are only informative and
    /// they can be safely ignored
    /// </summary>
    [RegisterForTrace]
    public class AnalyticalOpening : RevitElement
    {
        /// <summary>
        /// Assigned only through InternalSetAnalyticalOpening, so it stays null until SafeInit's
        /// callback has run.
        /// </summary>
        internal Autodesk.Revit.DB.Structure.AnalyticalOpening InternalAnalyticalOpening { get; private set; }

        public override Autodesk.Revit.DB.Element InternalElement
        {
            get { return InternalAnalyticalOpening; }
        }

        private static Autodesk.Revit.DB.Document document
        {
            get { return RevitShared.Document; }
        }

        /// <summary>
        /// Takes an opening already in the Revit document; nothing in this class creates or edits
        /// one.
        /// </summary>
        internal AnalyticalOpening(Autodesk.Revit.DB.Structure.AnalyticalOpening analyticalOpening)
        {
            SafeInit(() => InitExistingAnalyticalOpening(analyticalOpening));
        }

        private void InitExistingAnalyticalOpening(Autodesk.Revit.DB.Structure.AnalyticalOpening analyticalOpening)
        {
            InternalSetAnalyticalOpening(analyticalOpening);
        }

        //to be Internal fields and methods set
        private void InternalSetAnalyticalOpening(Autodesk.Revit.DB.Structure.AnalyticalOpening analyticalOpening)
        {
            this.InternalAnalyticalOpening = analyticalOpening;
            this.InternalElementId = analyticalOpening.Id;
            this.InternalUniqueId = analyticalOpening.UniqueId;
        }

        /// <summary>
        /// Gets the opening surface.
        /// </summary>
        public Autodesk.DesignScript.Geometry.Surface Surface
        {
            get
            {
                // IsValidObject becomes false when the Revit element is deleted or its document
                // closes, so this check yields null instead of reading a dead object.
                if (InternalAnalyticalOpening != null && InternalAnalyticalOpening.IsValidObject)
                {
                    // The outer boundary loop from Revit goes through SuppsDynRvt, and GetSurface
                    // builds the returned surface from that result.
                    var dSCrv = InternalAnalyticalOpening.GetOuterContour().SuppsDynRvt();
                    return dSCrv.GetSurface();
                } else
                {
                    return null;
                }
            }
        }

    }
}
