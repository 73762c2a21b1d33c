/*
 * Lets Revit call a user's abstract updater. The shim implements Revit's IUpdater and forwards
 * each callback to the wrapped object. It wraps incoming UpdaterData and translates returned
 * priorities and ids back into native Revit types.
 */
using System;
using Autodesk.FCC.Abstractions;
using DB = Autodesk.Revit.DB;
using Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    public class UpdaterShim : Autodesk.Revit.DB.IUpdater
    {
        private readonly Autodesk.FCC.Abstractions.IUpdater _user;

        public UpdaterShim(Autodesk.FCC.Abstractions.IUpdater user)
        {
            _user = user;
        }

        public void Execute(Autodesk.Revit.DB.UpdaterData data)
        {
            // Each Revit execution gets a new UpdaterDataAdapter around that call's data.
            _user.Execute(new UpdaterDataAdapter(data));
        }

        public string GetAdditionalInformation()
        {
            return _user.GetAdditionalInformation();
        }

        public string GetUpdaterName()
        {
            return _user.GetUpdaterName();
        }

        public ChangePriority GetChangePriority()
        {
            // Maps each abstract priority to the Revit value of the same name. Any value outside
            // these seven cases throws ArgumentOutOfRangeException back into Revit's call.
            return _user.GetChangePriority() switch
            {
                ChangePriorityAbstraction.Connections => ChangePriority.Connections,
                ChangePriorityAbstraction.DetailComponents => ChangePriority.DetailComponents,
                ChangePriorityAbstraction.FreeStandingComponents => ChangePriority.FreeStandingComponents,
                ChangePriorityAbstraction.MEPFixtures => ChangePriority.MEPFixtures,
                ChangePriorityAbstraction.Structure => ChangePriority.Structure,
                ChangePriorityAbstraction.Views => ChangePriority.Views,
                ChangePriorityAbstraction.Annotations => ChangePriority.Annotations,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        public UpdaterId GetUpdaterId()
        {
            // The cast requires the user's id to be an UpdaterIdAdapter, as CreateUpdaterId
            // returns. Any other IUpdaterId implementation throws InvalidCastException here.
            return ((UpdaterIdAdapter)_user.GetUpdaterId()).NativeId;
        }
    }
}
