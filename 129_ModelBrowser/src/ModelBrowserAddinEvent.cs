/*
 * Holds, in a static field, the name used for the model browser's open-document event, on a class
 * whose constructor does nothing.
 */
using System.Windows.Controls;
using UserInterfaceUtility.Framework.APIHandlers;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ModelBrowser.Journal;

namespace ModelBrowser
{
    class ModelBrowserAddinEvent
    {
        public ModelBrowserAddinEvent()
        {
            
        }

        public static string OpenDocumentEvent = "ModelBrowserOpenDocumentEvent";
    }
}
