using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB;
using UI = Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Revit command availability implementation. This calls the application
/// object to retrieve the TComponentAvailability and call it
/// </summary>
/// <typeparam name="TApplicationType">The type of the application</typeparam>
/// <typeparam name="TCommandAvailability">The type of the command availability</typeparam>
[ExcludeFromCodeCoverage]
public class RevitCommandAvailabilityAdapter<TApplicationType, TCommandAvailability> : UI.IExternalCommandAvailability
    where TApplicationType : IRevitApplication where TCommandAvailability : IRevitCommandAvailabilityAdapter
{
    /// <summary>
    /// Constructs the command availability adapter
    /// </summary>
    protected RevitCommandAvailabilityAdapter()
    {
    }

    /// <summary>
    /// OUTSIDE API: Required method for IExternalCommandAvailability
    /// </summary>
    /// <returns>True if the command is available, otherwise false</returns>
    public bool IsCommandAvailable(UI.UIApplication applicationData, CategorySet selectedCategories)
    {
        // When the owning application cannot be found, the command is reported as unavailable.
        if (applicationData.GetOurApplication<TApplicationType>() is { } application)
        {
            using IScopedObject<TCommandAvailability> commandAvailability = application.CreateCommandAvailability<TCommandAvailability>(applicationData, selectedCategories);
            // A new DI scope is created and disposed on every availability query.
            return commandAvailability.Object.IsCommandAvailable();
        }

        return false;
    }
}
