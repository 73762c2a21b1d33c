#region Namespaces
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using RebarSplice.Updaters;
#endregion

namespace RebarSplice
{
    ///<summary>
    ///Defines API Entry point for the application
    ///</summary>
    public class RebarSplice: IExternalDBApplication
    {
        /// <summary>
        /// Kept so that shutdown can unregister exactly the updaters that startup registered.
        /// </summary>
        private UpdaterId m_changeLayoutUpdaterId;
        private UpdaterId m_shiftBarsUpdaterId;

        /// <summary>
        /// A single server instance is held for the application's lifetime, so the same object is
        /// registered and stays referenced.
        /// </summary>
        private readonly RebarSpliceServer m_rebarSpliceServer = new RebarSpliceServer();
        private RebarMorphedSpliceServer m_MorphedSpliceServer = new RebarMorphedSpliceServer();

        ///
        /// OnShutdown:
        ///   Unregister the updaters registered in the OnStartup method.
        ///
        /// Parameters:
        ///   application - The handle to the application being shutdown.
        ///
        /// Returns:
        ///   Represents the exit status for dispose process. It's always set "Succeeded".
        ///
        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            // Assumes startup ran and set both ids; the ids are only assigned in OnStartup.
            UpdaterRegistry.UnregisterUpdater(m_changeLayoutUpdaterId);
            UpdaterRegistry.UnregisterUpdater(m_shiftBarsUpdaterId);

            return ExternalDBApplicationResult.Succeeded;
        }

        ///
        /// OnStartup:
        ///   Intialize the RevitServices and updaters when Revit starts.
        ///
        /// Parameters:
        ///   application - The handle to Revit.
        ///
        /// Returns:
        ///   Represents the exit status for startup process. It's always set "Succeeded".
        ///
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            ExternalService externalService = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.RebarSpliceService);
            // The service may be unavailable, in which case splicing is not offered but the
            // updaters are still registered.
            if (null != externalService)
            {
                externalService.AddServer(m_rebarSpliceServer);
            }

            RebarLayoutChangedUpdater updater = new RebarLayoutChangedUpdater(application.ActiveAddInId);
            UpdaterRegistry.RegisterUpdater(updater);
            // The layout updater fires only on changes to the layout rule parameter or the shape
            // parameter of rebar elements, not on every rebar edit.
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementClassFilter(typeof(Rebar)), Element.GetChangeTypeParameter(new ElementId(BuiltInParameter.REBAR_ELEM_LAYOUT_RULE)));
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementClassFilter(typeof(Rebar)), Element.GetChangeTypeParameter(new ElementId(BuiltInParameter.REBAR_SHAPE)));
            m_changeLayoutUpdaterId = updater.GetUpdaterId();

            var shiftBarsUpdater = new SpliceTypeShiftBarsUpdater(application.ActiveAddInId);
            UpdaterRegistry.RegisterUpdater(shiftBarsUpdater);
            // The shift updater watches splice types, not bars: a change to a type's shift side
            // must be pushed to every bar using it.
            UpdaterRegistry.AddTrigger(shiftBarsUpdater.GetUpdaterId(), new ElementCategoryFilter(BuiltInCategory.OST_RebarSpliceType), Element.GetChangeTypeParameter(new ElementId(BuiltInParameter.RELBAR_SPLICE_TYPE_SHIFT_SIDE)));

            m_shiftBarsUpdaterId = shiftBarsUpdater.GetUpdaterId();

            ExternalService morphedSpliceService = ExternalServiceRegistry.GetService(m_MorphedSpliceServer.GetServiceId());
            if (null != morphedSpliceService)
            {
              morphedSpliceService.AddServer(m_MorphedSpliceServer);
            }

            return ExternalDBApplicationResult.Succeeded;
        }
    }
}
