/*
 * Holds palette category elements in one flat stack panel or, when GroupCategories is true, spread
 * over PaletteCategoriesTabCtrl pages stacked in that same panel. Categories keeps every element
 * in logical order whichever layout is used. Each method updates that list first and then the
 * visible panel. GetCurrentTabCtrl picks the page a new element goes to and opens a new page once
 * the last one holds more than six.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for PaletteCategoriesContainer.xaml
    /// </summary>
    public partial class PaletteCategoriesContainer : UserControl
    {
        public PaletteCategoriesContainer()
        {
            InitializeComponent();

            Categories = new List<UIElement>();

            // Grouping is on by default. Changing it later does not move elements already shown,
            // and Remove and RemoveAt expect spCtrls to hold only tab controls while it is true.
            GroupCategories = true;
        }

        public bool GroupCategories { get; set; }

        public List<UIElement> Categories { get; private set; }

        public void Add(UIElement categ)
        {
            try
            {
                Categories.Add(categ);
                if (GroupCategories)
                {
                    PaletteCategoriesTabCtrl tabCtrl = GetCurrentTabCtrl();
                    tabCtrl.AddCategory(categ);
                }
                else
                {
                    spCtrls.Children.Add(categ);
                }
            }
            catch (Exception)
            { }
        }

        public void Remove(UIElement categ)
        {
            try 
            {
                Categories.Remove(categ);
                if (GroupCategories)
                {
                    // The page holding an element is not tracked, so removal is tried on every
                    // page; pages left empty stay in place.
                    foreach (var o in spCtrls.Children)
                    {
                        ((PaletteCategoriesTabCtrl)o).RemoveCategory(categ);
                    }
                }
                else
                {
                    spCtrls.Children.Remove(categ);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// With grouping on, the element goes into the current tab, as Add places it.
        /// </summary>
        public void Insert(int nIndex, UIElement categ)
        {
            try 
            {
                Categories.Insert(nIndex, categ);
                if (GroupCategories)
                {
                    GetCurrentTabCtrl().AddCategory(categ);
                }
                else
                {
                    spCtrls.Children.Insert(nIndex, categ);
                }
            }
            catch (Exception)
            { }
        }

        public void RemoveAt(int nIndex)
        {
            try
            {
                // Read before removal because grouped mode removes by element, not by index. In
                // flat mode the same index fits both lists, since they share one order.
                UIElement categ = Categories[nIndex];
                Categories.RemoveAt(nIndex);
                if (GroupCategories)
                {
                    foreach (var o in spCtrls.Children)
                    {
                        ((PaletteCategoriesTabCtrl)o).RemoveCategory(categ);
                    }
                }
                else
                {
                    spCtrls.Children.RemoveAt(nIndex);
                }
            }
            catch (Exception)
            { }
        }

        public void Clear()
        {
            try 
            {
                Categories.Clear();
                // Clearing spCtrls drops every page in grouped mode, so the next Add starts a
                // fresh page.
                spCtrls.Children.Clear();
            }
            catch (Exception)
            { }
        }

        public PaletteCategoriesTabCtrl GetCurrentTabCtrl()
        {
            // Stays null when grouping is off.
            PaletteCategoriesTabCtrl tabCtrl = null;
            try 
            {
                if (GroupCategories)
                {
                    if(spCtrls.Children.Count == 0)
                    {
                        tabCtrl = new PaletteCategoriesTabCtrl();
                        spCtrls.Children.Add(tabCtrl);
                    }
                    else
                    {
                        tabCtrl = spCtrls.Children[spCtrls.Children.Count - 1] as PaletteCategoriesTabCtrl;
                        // A page is full at seven elements: the eighth Add sees a count of 7,
                        // which is more than 6, and opens a new page. Only the last page is
                        // checked, so space freed on earlier pages is not reused.
                        if (tabCtrl != null && tabCtrl.CategoriesCount > 6)
                        {
                            tabCtrl = new PaletteCategoriesTabCtrl();
                            spCtrls.Children.Add(tabCtrl);
                        }
                    }
                }
            }
            catch (Exception)
            { }

            return tabCtrl;
        }
    }
}
