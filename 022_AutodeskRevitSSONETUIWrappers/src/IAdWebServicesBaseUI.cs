/*
 * Interface over the interactive sign-in call, whose bool result reports the outcome.
 */
namespace Autodesk.Revit.SSONETUI.Wrappers;

public interface IAdWebServicesBaseUI
{
    bool Login();
}
