using Autodesk.AdvanceSteel.DevUtilities;

using System;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// AdvanceSteel uses ASSERT to examine the internal processes. If something does not proceed
    /// as the developers expect the assert handler will collect information about the situation.
    ///
    /// This class implements the IAssertHnd interface to redirect these messages to Revit
    /// by a call of Application.PostInHouseDbgInfo, when error messages are enabled.
    /// </summary>
    internal class AssertHandler : IAssertHnd
    {
        /// <summary>
        /// Incremented on every posted message so each one gets its own sequence number in the
        /// debug log.
        /// </summary>
        private static int DummyCounter = 0;

        public void Assert(string strMessage, string strFile, uint nLine)
        {
            // Assertions are dropped entirely when error messages are turned off in settings.
            if (SteelDwgSettingsManager.Instance.EnableErrorMessages == false) return;

            // Redirect all ASD assertions to Revit system
            try
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("SteelConnectionsCore: " + strMessage + " on Actual line: " + nLine, "SteelCore", System.DateTime.Now.ToShortTimeString(), DummyCounter++, strFile);
            }
            catch (Exception e)
            {
                // Failures while posting are routed to SCAssert so an assertion never escapes as
                // an exception.
                SCAssert.Assert(false, e);
            }
        }
    }
}
