/*
 * One page of the grouped palette: a header label set through Title, plus a stack panel holding
 * category elements. PaletteCategoriesContainer reads the panel's count to decide when a page is
 * full.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for PaletteCategoriesTabCtrl.xaml
    /// </summary>
    public partial class PaletteCategoriesTabCtrl : UserControl
    {
        public PaletteCategoriesTabCtrl()
        {
            InitializeComponent();

            // Emptied so the count starts at zero, whatever the XAML placed in the panel.
            spCategory.Children.Clear();
        }

        public int CategoriesCount { get { return spCategory.Children.Count; } }

        public string Title { get { return lbHeader.Content.ToString(); } set { lbHeader.Content = value; } }

        internal void AddCategory(UIElement categ)
        {
            try
            {
                this.spCategory.Children.Add(categ);
            }
            catch (Exception)
            { }
        }

        internal void RemoveCategory(UIElement categ)
        {
            try 
            {
                this.spCategory.Children.Remove(categ);
            }
            catch (Exception)
            { }
        }
    }
}
