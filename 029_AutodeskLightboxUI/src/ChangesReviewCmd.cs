/*
 * Toggles the changes review dockable pane from a command whose checked state mirrors whether the
 * pane is shown. The command is enabled for any non-family document unless it was built with
 * disableInDoDEnv set.
 */
using Autodesk.LightboxDB;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.LightboxUI
{
    public class ChangesReviewCmd : LBCmdBinding
    {
        #region Methods

        internal ChangesReviewCmd(UIControlledApplication application, bool disableInDoDEnv = false) : base(application, "ID_COORDINATIONMODEL_CHANGESREVIEW")
        {
            _disableInDoDEnv = disableInDoDEnv;
        }

        protected override void CanExecuteImpl(object sender, CanExecuteEventArgs args)
        {
            bool bCanExecute = false;
            UIDocument doc = (sender as UIApplication)?.ActiveUIDocument;
            if (doc != null && doc.Document != null && !doc.Document.IsFamilyDocument && !_disableInDoDEnv)
            {
                bCanExecute = true;
            }
            args.CanExecute = bCanExecute;
            // IsChecked is refreshed on every CanExecuteImpl call whatever CanExecute is, keeping
            // the button in step with the pane.
            args.IsChecked = ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown();
        }

        protected override void ExecuteImpl(object sender, ExecutedEventArgs args)
        {
            UIApplication uiApp = sender as UIApplication;

            {
                //toggle the state of the tool (cannot have this button checked by default)
                try
                {
                    // Reads the current state and asks for the opposite, so each run flips the
                    // pane between shown and hidden; errors are only logged.
                    bool bWasShown = ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown();
                    ChangesDockablePanesHelper.GetInstance().ShowChangesReviewPane(uiApp, !bWasShown);
                }
                catch (System.Exception ex)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message);
                }
            }
        }

        #endregion Methods
        #region data members
        private bool _disableInDoDEnv;
        #endregion data members
    }
}
