using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A server that lets the user edit the properties of a custom schedule field.
    /// </summary>
    internal interface ICustomFieldEditPropertiesServer : IExternalServer
    {
        /// <summary>
        /// Retrieve the id of the custom field server this server edits properties for.
        /// </summary>
        System.Guid GetCustomFieldServerId();

        /// <summary>
        /// Edits the given custom field properties.
        /// </summary>
        /// <param name="customFieldPropertiesToBeEdited">The properties to be edited.</param>
        /// <param name="scheduleField">The schedule field the properties belong to.</param>
        /// <param name="parentWindowHandle">The handle of the parent window.</param>
        /// <returns>The edited properties.</returns>
        ICustomFieldProperties EditProperties(ICustomFieldProperties customFieldPropertiesToBeEdited, ScheduleField scheduleField, IntPtr parentWindowHandle);
    }
}
