/*
 * Editable copy of a document's route analysis settings used by the settings dialog. The
 * constructor reads the stored values and builds a name-sorted list of category rows, which the
 * dialog edits without touching the document. SaveChanges compares the copies with the stored
 * settings and, only if something differs, writes all of them back in one transaction. The imports
 * row is kept apart from the built-in categories because its flag goes to IgnoreImports rather
 * than to the ignored category id list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;

namespace RouteAnalysisUI.Settings
{
    public class RouteAnalysisSettingsBinding : INotifyPropertyChanged
    {
        // Bindings
        public double AnalysisZoneBottomOffset { get; set; }

        public double AnalysisZoneTopOffset { get; set; }

        private bool m_enableIgnoredCategoryIds;
        public bool EnableIgnoredCategoryIds
        {
            get => m_enableIgnoredCategoryIds;
            set
            {
                if (value != m_enableIgnoredCategoryIds)
                {
                    m_enableIgnoredCategoryIds = value;
                    NotifyPropertyChanged("EnableIgnoredCategoryIds");
                }
            }
        }

        /// <summary>
        /// This is null until BuildCategoryList runs in the constructor, and the dialog edits the
        /// flags on these row objects directly.
        /// </summary>
        public List<CategoryBinding> Categories { get; private set; } = null;

        // Private members
        private List<ElementId> IgnoredCategoryIds
        {
            get
            {
                // Only built-in rows count here, so a checked imports row is left out, and the
                // list is rebuilt on every read.
                if (Categories != null)
                    return Categories.Where(catBinding => catBinding.IsBuiltIn && catBinding.IsIgnoredByPathOfTravel).Select(catBinding => catBinding.Id).ToList();

                return new List<ElementId>();
            }
        }

        private bool IgnoreImports
        {
            get
            {
                if (Categories == null)
                {
                    return false;
                }

                // Returns false when the imports row is missing or unchecked.
                CategoryBinding imports = Categories.FirstOrDefault(catBinding => catBinding.Id == CategoryBinding.IMPORTS_ID);
                return imports != null && imports.IsIgnoredByPathOfTravel;
            }
        }

        private RouteAnalysisSettings RASettings { get; set; } = null;
        private Document SettingsDocument => RASettings?.Document;

        // Ctor
        [SuppressMessage("Microsoft.Security", "CA2000:DisposeObjectsBeforeLosingScope")]
        public RouteAnalysisSettingsBinding(Document revitDoc)
        {
            // SettingsDocument later returns this settings element's document, which supplies the
            // categories and the transaction.
            RASettings = RouteAnalysisSettings.GetRouteAnalysisSettings(revitDoc);
            EnableIgnoredCategoryIds = RASettings.EnableIgnoredCategoryIds;
            AnalysisZoneBottomOffset = RASettings.AnalysisZoneBottomOffset;
            AnalysisZoneTopOffset = RASettings.AnalysisZoneTopOffset;
            BuildCategoryList();
        }

        private void BuildCategoryList()
        {
            ICollection<ElementId> ignoredCategoryIds = RASettings.GetIgnoredCategoryIds();
            ICollection<ElementId> excludedCategoryIds = RASettings.GetExcludedCategoryIds();
            List<CategoryBinding> list = new List<CategoryBinding>();
            Categories categories = SettingsDocument.Settings.Categories;
            // Walks every BuiltInCategory value and keeps a category only if the settings do not
            // exclude it, it exists in this document, and it is visible in the UI, top-level and
            // of model type.
            foreach (BuiltInCategory value in Enum.GetValues(typeof(BuiltInCategory)))
            {
                if (!excludedCategoryIds.Contains(new ElementId(value)))
                {
                    Category category = categories[value];
                    if (category != null && category.IsVisibleInUI && category.Parent == null && category.CategoryType == CategoryType.Model)
                    {
                        CategoryBinding item = new CategoryBinding
                        {
                            Id = category.Id,
                            IsBuiltIn = true,
                            Name = category.Name,
                            IsIgnoredByPathOfTravel = ignoredCategoryIds.Contains(category.Id)
                        };

                        list.Add(item);
                    }
                }
            }

            // The imports row is added last with the fixed id and IsBuiltIn false, and its checked
            // state comes from the stored IgnoreImports value.
            CategoryBinding import = new CategoryBinding
            {
                Id = CategoryBinding.IMPORTS_ID,
                IsBuiltIn = false,
                Name = Properties.Resources.StringImports,
                IsIgnoredByPathOfTravel = RASettings.IgnoreImports
            };

            list.Add(import);
            // Sorting by display name places the imports row among the categories alphabetically.
            Categories = list.OrderBy(cat => cat.Name).ToList();
        }

        public void SaveChanges()
        {
            // When nothing differs, no transaction is opened.
            if (!SettingsChanged())
            {
                return;
            }

            // All five values are written in one transaction, including any that did not change.
            using (Transaction trans = new Transaction(SettingsDocument, "Edit RouteAnalysis Settings"))
            {
                trans.Start();

                RASettings.EnableIgnoredCategoryIds = EnableIgnoredCategoryIds;
                RASettings.SetIgnoredCategoryIds(IgnoredCategoryIds);
                RASettings.AnalysisZoneBottomOffset = AnalysisZoneBottomOffset;
                RASettings.AnalysisZoneTopOffset = AnalysisZoneTopOffset;
                RASettings.IgnoreImports = IgnoreImports;

                trans.Commit();
            }
        }

        protected bool SettingsChanged()
        {
            // The do/while(false) lets each test break out at the first difference found.
            bool changed = false;
            do
            {
                if (EnableIgnoredCategoryIds != RASettings.EnableIgnoredCategoryIds)
                {
                    changed = true;
                    break;
                }

                // Counts are compared first, then the set difference. For example, ids {A,B}
                // against stored {A,C} have equal counts, but Except leaves B, so a change is
                // reported.
                if (IgnoredCategoryIds.Count != RASettings.GetIgnoredCategoryIds().Count
                    || IgnoredCategoryIds.Except(RASettings.GetIgnoredCategoryIds()).Count() > 0)
                {
                    changed = true;
                    break;
                }

                if (AnalysisZoneBottomOffset != RASettings.AnalysisZoneBottomOffset)
                {
                    changed = true;
                    break;
                }

                if (AnalysisZoneTopOffset != RASettings.AnalysisZoneTopOffset)
                {
                    changed = true;
                    break;
                }

                if (IgnoreImports != RASettings.IgnoreImports)
                {
                    changed = true;
                    break;
                }
            }
            while (false);

            return changed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
