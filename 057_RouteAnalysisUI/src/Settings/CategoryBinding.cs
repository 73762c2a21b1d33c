/*
 * A bindable row for one category in the settings list. It holds the category's id, display name
 * and built-in flag, and raises PropertyChanged only when the ignored-by-path-of-travel flag
 * actually changes, so bound check boxes follow changes made in code.
 */
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace RouteAnalysisUI.Settings
{
    public class CategoryBinding : INotifyPropertyChanged
    {
        private bool m_isIgnoredByPathOfTravel;

        public ElementId Id { get; set; }

        public string Name { get; set; }

        public bool IsBuiltIn { get; set; }

        public bool IsIgnoredByPathOfTravel
        {
            get => m_isIgnoredByPathOfTravel;
            set
            {
                if (value != m_isIgnoredByPathOfTravel)
                {
                    m_isIgnoredByPathOfTravel = value;
                    NotifyPropertyChanged("IsIgnoredByPathOfTravel");
                }
            }
        }

        public override string ToString() => Name;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This fixed id marks the non-built-in imports row, and the settings binding finds that
        /// row by comparing against this value.
        /// </summary>
        public static readonly ElementId IMPORTS_ID = new ElementId(666L);
    }
}
