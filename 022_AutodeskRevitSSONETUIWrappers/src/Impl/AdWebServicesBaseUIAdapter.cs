/*
 * Implements IAdWebServicesBaseUI by passing Login to the AdWebServicesBaseUI instance, which is
 * fetched through GetInstance on each call.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.SSONET;

namespace Autodesk.Revit.SSONETUI.Wrappers.Impl;

[ExcludeFromCodeCoverage]
public class AdWebServicesBaseUIAdapter : IAdWebServicesBaseUI
{
    private static AdWebServicesBaseUI Instance => AdWebServicesBaseUI.GetInstance();

    public AdWebServicesBaseUIAdapter()
    {
    }

    public bool Login() => Instance.Login();
}
