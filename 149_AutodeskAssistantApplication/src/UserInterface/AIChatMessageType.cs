/*
 * Declares ten chat message kinds, each with an implicit integer value in declaration order
 * starting at zero.
 */
namespace Autodesk.Assistant.Application.UserInterface
{
    internal enum AIChatMessageType
    {
        accesstoken,
        sessionid,
        userconsent,
        productinfo,
        theme,
        webcontaineruseraction,
        product_command,
        PanelGetProductWindowPosition,
        mcpExecute,
        file_save,
    }
}
