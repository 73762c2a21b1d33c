/*
 * Declares the assembly CLS-compliant and hidden from COM. It also provides the type implementing
 * Advance Steel's IExtensionApplication, so the assembly can be loaded as an extension. Both
 * Initialize and Terminate are empty, so loading and unloading run no plugin code.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.AdvanceSteel.Runtime;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ModelDataInterface;
using Autodesk.AdvanceSteel.CADLink.Unsupported;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.ConnectionAPI;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.CADLink.TransactionManagement;
using Autodesk.AdvanceSteel.ConstructionTypes;
using IFC2X3;

[assembly: System.CLSCompliant(true)]
[assembly: ComVisible(false)]
namespace IFCPlugin
{
    public sealed class Plugin : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {

        }

        void IExtensionApplication.Terminate()
        {

        }
    }
}
