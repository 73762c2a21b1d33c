using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IUpdaterData"/>.
    /// </summary>
    public class UpdaterDataAdapter : IUpdaterData
    {
        private readonly Autodesk.Revit.DB.UpdaterData _data;

        /// <summary>
        /// Null is not checked.
        /// </summary>
        public UpdaterDataAdapter(Autodesk.Revit.DB.UpdaterData data)
        {
            _data = data;
        }
    }
}
