using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Represents the implementation of managing push pins on a host object.
    /// </summary>
    public interface IPushPinModificationHostObjectImpl
    {
        /// <summary>
        /// Toggles the visibility of push pins on the host object.
        /// </summary>
        void TogglePushPins(bool visible);

        /// <summary>
        /// Returns the current visibility state set by TogglePushPins.
        /// </summary>
        bool GetPushPinsVisible();

        /// <summary>
        /// Adds a push pin to the host object's view using the specified pushpin data.
        /// </summary>
        /// <param name="pushPinData">JSON string containing the push pin data.</param>
        void AddPushPin(string pushPinData);

        /// <summary>
        /// Replaces all pins at once with full and partial pin data given as JSON strings.
        /// </summary>
        Task SetAllPushPinsAsync(string[] fullPushPinDataArray, string[] partialPushPinDataArray);

        /// <summary>
        /// Removes a push pin with the specified identifier from the host object's view of push pins.
        /// </summary>
        /// <param name="identifier">The unique identifier of the push pin to be removed.</param>
        void RemovePushPin(string identifier);

        /// <summary>
        /// Removes every pin from the view.
        /// </summary>
        void ClearPushPins();

        /// <summary>
        /// Selects a push pin based on the provided identifier.
        /// </summary>
        /// <param name="identifier">The identifier of the push pin to select.</param>
        void SelectPushPin(string identifier);
    }
}
