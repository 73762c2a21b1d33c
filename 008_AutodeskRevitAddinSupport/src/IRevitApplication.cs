using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.APIUI.Wrappers.Result;

namespace Autodesk.Revit.Addin.Support
{
    /// <summary>
    /// This is a _major_ difference from the previous Autofac wrapper, because we need to control the
    /// lifetime rather than auto-magic lifetimes.
    ///
    /// Because of this change, I skipped out on most of the command thing which is the semantic factory
    /// of the Autofac domain.
    ///
    /// We just provide these two methods that wrap our
    /// own ID into the Revit command thing.
    /// </summary>
    public interface IRevitApplication
    {
        /// <summary>
        /// The returned object owns a scope; disposing it ends the lifetime of the command it
        /// holds.
        /// </summary>
        IScopedObject<T> CreateCommand<T>(
            ExternalCommandData commandData)
            where T : IRevitCommandAdapter;

        /// <summary>
        /// Dispose the result after the availability check so that its scope is released.
        /// </summary>
        IScopedObject<T> CreateCommandAvailability<T>(
            UIApplication applicationData,
            CategorySet selectedCategories)
            where T : IRevitCommandAvailabilityAdapter;
    }

    public interface IRevitCommandAvailabilityAdapter
    {
        bool IsCommandAvailable();
    }

    /// <summary>
    /// Returns a Result plus JSON. Journal output is appended to the builder, and failing elements
    /// are added to errorElements.
    /// </summary>
    public interface IRevitCommandAdapter
    {
        (Result result, string returnJson) Execute(
            string inputJournalInstructions,
            StringBuilder outputJournalInstructions,
            IList<Autodesk.Revit.API.Wrappers.DB.IElement> errorElements);
    }
}
