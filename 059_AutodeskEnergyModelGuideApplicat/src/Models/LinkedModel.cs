using Autodesk.EnergyModelGuide.Application.ViewModels;
using Autodesk.Revit.DB;
using System;

namespace Autodesk.EnergyModelGuide.Application.Models
{
    public class LinkedModel : BaseVM
    {
        #region Private members

        private bool _isRoomBounding;

        #endregion
        #region Properties

        /// <summary>
        /// revit element Id
        /// </summary>
        public ElementId Id { get; set; } = null!;

        /// <summary>
        /// document element type Id
        /// </summary>
        public ElementId TypeId { get; set; } = null!;

        /// <summary>
        /// revit element unique id
        /// </summary>
        public string UniqueId { get; set; } = null!;

        /// <summary>
        /// displayed link name
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// the "room bounding" value
        /// </summary>
        public bool IsRoomBounding
        {
            get => _isRoomBounding;
            set
            {
                // Assigning the same value raises neither notification nor event.
                if (_isRoomBounding == value) return;
                
                _isRoomBounding = value;
                OnPropertyChanged(nameof(IsRoomBounding));
                // Raised only on a real change, after the property notification, so listeners see
                // the new value already stored.
                IsRoomBoundingChanged?.Invoke(this, value);
            }
        }

        public event Action<LinkedModel, bool>? IsRoomBoundingChanged;

        #endregion
    }
}
