#region Namespaces
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Reinforcement.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RebarSplice.Utils;
using RebarSplice.Properties;
#endregion

namespace RebarSplice
{
    /// <summary>
    /// This class represents the service which provides 
    /// the splicing of reinforcing bars. 
    /// It has to be registered in order to be available to be used.
    /// </summary>
    class RebarSpliceServer : IRebarSpliceServer, IExternalServer
    {
        /// <summary>
        /// Creates a new RebarSpliceServer.
        /// </summary>
        public RebarSpliceServer() : base()
        {
        }

        /// <summary>
        /// Provides a Guid as the identifier of the service. 
        /// </summary>
        /// <returns>The id of the splice server.</returns>
        public Guid GetServerId()
        {
            // The identifier must stay constant across sessions, since the host recognizes this
            // server by it; changing it makes the add-in appear as a different server.
            return new Guid("58D030C8-9A9C-4B9C-BF24-BCFC31383ED7");
        }

        /// <summary>
        /// Provides the description of the service. 
        /// </summary>
        /// <returns>The description of the splice server.</returns>
        public string GetDescription()
        {
            return Resources.string_external_server_splice_desc;
        }

        /// <summary>
        /// Provides the name of the service.
        /// </summary>
        /// <returns>The name of the splice server.</returns>
        public string GetName()
        {
            return Resources.string_external_server_splice_name;
        }

        /// <summary>
        /// Provides the vendor ID for the service. It is used internally for addin identification.
        /// </summary>
        /// <returns>The id of the vendor.</returns>
        public string GetVendorId()
        {
            return "JALRANIX";
        }

        /// <summary>
        /// Explicit implementation ties this server to the built-in rebar splice service, which is
        /// the service it is added to at startup.
        /// </summary>
        ExternalServiceId IExternalServer.GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.RebarSpliceService;
        }

        /// <summary>
        /// Unifies two bars.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="firstRebar">First element to unify</param>
        /// <param name="secondRebar">Second element to unify</param>
        /// <returns>The id of the resulting element.</returns>
        public ElementId UnifyRebars(Document doc, ElementId firstRebar, ElementId secondRebar)
        {
            return SpliceUtils.UnifyRebars(doc, firstRebar, secondRebar);
        }

        /// <summary>
        /// Transforms the position of the connection such that it seems like it was directly drawn at the new location.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="sourceRebarId">The source reinforcing bar element id.</param>
        /// <param name="sourceEnd">The end of the source bar.</param>
        /// <param name="targetRebarId">The target reinforcing bar element id.</param>
        /// <param name="targetEnd">The end of the target bar.</param>
        /// <param name="transform">The transformation which will be applied to the local end.</param>
        /// <returns>The success of the operation.</returns>
        public bool TransformLapPosition(Document doc, ElementId sourceRebarId, Int32 sourceEnd, ElementId targetRebarId, Int32 targetEnd, Transform transform)
        {
            return SpliceUtils.TransformLapPosition(doc, sourceRebarId, sourceEnd, targetRebarId, targetEnd, transform);
        }

        /// <summary>
        /// Splices a single rebar element into several rebars connected via shape-driven rebar splice feature.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="rebarToSplit">The original rebar element to be splice.</param>
        /// <param name="spliceOptions">The rebar splice options.</param>
        /// <param name="splicePoints">The locations and orientation of the splicpoints on the rebar.</param>
        /// <returns>The ids of the spliced rebars in sequential order.</returns>
        public IList<ElementId> SpliceRebar(Document document, ElementId rebarToSplit, RebarSpliceOptions spliceOptions, IList<RebarSpliceGeometry> splicePoints)
        {
          return LapSpliceUtils.LapSpliceShapeDrivenRebar(document, rebarToSplit, spliceOptions, splicePoints);
        }

        /// <summary>
        /// Called for a bar whose splice shift changed; re-applies the shift along the whole chain
        /// using the shift option of that splice's type.
        /// </summary>
        public void UpdateShiftedBarInSplice(Document document, ElementId rebarId, int barEnd)
        {
            var elem = document.GetElement(rebarId);
            var rebar = elem as Rebar;
            // Only checked in debug builds; in release a non-rebar id fails at the next line with
            // a null reference.
            Debug.Assert(rebar != null);
            // The splice at the given end is assumed to exist, because its type id is read without
            // a null check.
            var splice = rebar.GetRebarSplice(barEnd);
            SpliceUtils.changeShiftForBarInChain(rebar, barEnd, RebarSpliceTypeUtils.GetShiftOption(document, splice.SpliceTypeId), null);
        }

        /// <summary>
        /// Accepting any preferred constraint without action leaves constraint choice to the host.
        /// </summary>
        public void SetPreferredConstraint(RebarConstraint constraint)
        {
        }

        /// <summary>
        /// Every bar end is allowed to keep its splice connection, whatever the bar or end.
        /// </summary>
        public bool CanKeepSpliceConnectionAtEnd(Rebar rebar, Int32 end)
        {
          return true;
        }
    }
}
