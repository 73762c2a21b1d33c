using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Windows;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A ribbon panel contains a list of ribbon items. 
    /// </summary>
    /// <remarks>
    /// Ribbon items are arranged in the order the items are added, there is no API support to arrange items in certain way. 
    /// A few types of ribbon items can arrange in one row or a two or three rows items layout by using the AddStackedItems method. Some ribbon items only support small size. 
    /// There is now a possibility that one panel can be seperated into two sections, so internally a panel can be one row or two rows.  But there is no support for third row.
    /// </remarks>
    public class RibbonPanel
    {
        /// <summary>
        /// Passed into every FunctionId so a thrown exception carries its source location. The
        /// number beside it is fixed for each throw site.
        /// </summary>
        private const String SourceFile = "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPanel.cpp";

        string m_PanelTitle;
        Autodesk.Windows.RibbonPanel m_RibbonPanel;
        /// <summary>
        /// Keyed by item name. Only items added through AddItem or the stacked methods are recorded
        /// here. Separators, row breaks and the slide-out break never appear in GetItems.
        /// </summary>
        Dictionary<string, RibbonItem> m_ItemsNameDictionary;
        /// <summary>
        /// Set once by AddSlideOut and never cleared, so a second call throws.
        /// </summary>
        bool m_bHasSlideOutPanel; // one per panel

        /// <summary>
        /// Combined with the panel name to build the panel Id. That Id is then handed to every item
        /// factory.
        /// </summary>
        string m_parentId; //To track the path of this RibbonPanel's parent tab/context tab

        internal RibbonPanel(Autodesk.Windows.RibbonPanel pRibbonPanel, string parentId)
        {
            m_RibbonPanel = pRibbonPanel;
            m_ItemsNameDictionary = new Dictionary<string, RibbonItem>();
            m_bHasSlideOutPanel = false;
            m_parentId = parentId;

            if (null == m_RibbonPanel.Source)
            {
                m_RibbonPanel.Source = new Autodesk.Windows.RibbonPanelSource();
            }
            m_PanelTitle = m_RibbonPanel.Source.Title;

            // Floating panels stay horizontal, and the user cannot toggle them.
            m_RibbonPanel.FloatingOrientation = System.Windows.Controls.Orientation.Horizontal;
            m_RibbonPanel.CanToggleOrientation = false;

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Name is the Ribbon Panel identifier, should be unique in the tab.
        /// </summary>
        public String Name
        {
            get
            {
                String name = m_RibbonPanel.Source.Name;
                // KeepAlive keeps this wrapper reachable until the wrapped panel has been read.
                // The same pattern follows member accesses throughout the file.
                GC.KeepAlive(this);
                return name;
            }
            set
            {
                Module1.ofo(value, "pName");
                m_RibbonPanel.Source.Name = value;

                //Set title to the the name
                if (null == m_RibbonPanel.Source.Title)
                {
                    m_RibbonPanel.Source.Title = value;
                }
                // The Id depends on both parent and name. Items added after a rename receive the
                // new Id as panelId, while items already added were created with the old one.
                m_RibbonPanel.Source.Id = RibbonItem.generateId(m_parentId, value);

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Title is the text shown on the RibbonPanel UI, it could be the same as Name. And it can be localized.
        /// </summary>
        public String Title
        {
            get
            {
                // Returns the cached string. After Title = null this is null, even though the
                // shown title falls back to Name.
                return m_PanelTitle;
            }
            set
            {
                m_PanelTitle = value;

                // A null title makes the panel show its current Name.
                if (null == value)
                {
                    m_RibbonPanel.Source.Title = Name;
                }
                else
                {
                    //Only do the basic serializable check, allow other characters no-determing to external API call, e.g localized name
                    if (!String.IsNullOrEmpty(value)
                        && (value.Contains("<") || value.Contains(">"))
                        )
                    {
                        const String message = "< or > are invalid characters for Panel.Title!";
                        const String argName = "pTitle";
                        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 72, "Autodesk::Revit::UI::RibbonPanel::Title::set"), message, argName);
                    }

                    m_RibbonPanel.Source.Title = value;
                }

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is to toggle the visible setting of the Panel.
        /// </summary>
        public bool Visible
        {
            get
            {
                bool visibility = m_RibbonPanel.IsVisible;
                GC.KeepAlive(this);
                return visibility;
            }
            set
            {
                m_RibbonPanel.IsVisible = value;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is to set the Enabled setting of the Panel.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool enabled = m_RibbonPanel.IsEnabled;
                GC.KeepAlive(this);
                return enabled;
            }
            set
            {
                m_RibbonPanel.IsEnabled = value;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get all the ribbon items added in the panel.
        /// </summary>
        /// <returns>The returned list is a read-only list. Use the public methods in RibbonItem to configure the ribbon items.</returns>
        public IList<RibbonItem> GetItems()
        {
            List<RibbonItem> itemList = new List<RibbonItem>();
            // Returns a fresh copy, so changing the list does not change the panel. Stacked items
            // are included. Dictionary order is not guaranteed to match the order on the ribbon.
            foreach (RibbonItem item in m_ItemsNameDictionary.Values)
            {
                itemList.Add(item);
            }

            GC.KeepAlive(this);
            return itemList;
        }

        /// <summary>
        /// Separator appears a vertical bar between large ribbon items.
        /// </summary>
        public void AddSeparator()
        {
            RibbonSeparator separator = new RibbonSeparator();
            separator.SeparatorStyle = RibbonSeparatorStyle.Line;

            m_RibbonPanel.Source.Items.Add(separator);

            GC.KeepAlive(this);
        }
        /// <summary>
        /// Add a ribbon item data to the panel.
        /// </summary>
        /// <param name="itemData">The ribbon item data to be added to the panel</param>
        /// <remarks>this function will throw an exception if the ribbon item name
        /// already exists on the panel</remarks> 
        /// <returns>Return the RibbonItem added, following Parent chain behaviors: 
        /// For most ribbon items return the object which add to the UI visually.
        /// For RadioButtonGroup, return the object RadioButtonGroup which host the ToggleButtons.</returns>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (null == itemData)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 119, "Autodesk::Revit::UI::RibbonPanel::AddItem"), "itemData");
            }

            //item name must be unique because this is the key into our ribbon items dictionary
            verifyNameExclusive(itemData.Name);

            RibbonItem newItem;

            // Exact type match: a subclass of one of these data types is rejected rather than
            // treated as its base type.
            Type itemType = itemData.GetType();
            String panelId = m_RibbonPanel.Source.Id;

            if (itemType.Equals(typeof(PushButtonData)))
            {
                // false asks for the full-size form. addItemToRowPanel passes true for the stacked
                // form.
                newItem = PushButtonData.createPushButton(itemData as PushButtonData, false, panelId);
            }
            else if (itemType.Equals(typeof(PulldownButtonData)))
            {
                newItem = PulldownButtonData.createPulldownButton(itemData as PulldownButtonData, false, panelId);
            }
            else if (itemType.Equals(typeof(SplitButtonData)))
            {
                newItem = SplitButtonData.createSplitButton(itemData as SplitButtonData, false, panelId);
            }
            else if (itemType.Equals(typeof(RadioButtonGroupData)))
            {
                // Radio button groups are accepted only here. The stacked methods reject them.
                newItem = RadioButtonGroupData.createRadioButtonGroup(itemData as RadioButtonGroupData, panelId);
            }
            else if (itemType.Equals(typeof(TextBoxData)))
            {
                newItem = TextBoxData.createTextBox(itemData as TextBoxData, panelId);
            }
            else if (itemType.Equals(typeof(ComboBoxData)))
            {
                newItem = ComboBoxData.createComboBox(itemData as ComboBoxData, panelId);
            }
            else
            {
                String description = "This type of data is not supported as a large size item.  Operation aborted.";
                const String functionName = "Autodesk::Revit::UI::RibbonPanel::AddItem";
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 160, functionName), description, String.Empty);
            }

            m_RibbonPanel.Source.Items.Add(newItem.getRibbonItem());
            // The name is recorded only after the factory call succeeded, so a failed creation
            // leaves no dictionary entry.
            m_ItemsNameDictionary.Add(itemData.Name, newItem);

            GC.KeepAlive(this);
            return newItem;
        }

        /// <summary>
        /// (Beta) Add three stacked items; items in the same stack should have same shape.
        /// Ribbon item Textbox does not accept item row panel
        /// </summary>
        /// <param name="item1">The first ribbon item data which is stacked in the panel</param>
        /// <param name="item2">The second ribbon item data which is stacked in the panel</param>
        /// <param name="item3">The third ribbon item data which is stacked in the panel</param>
        /// <remarks>this function will throw an exception if the ribbon item names already exist on the panel</remarks>        
        /// <returns>The list of ribbon items added</returns>
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3)
        {
            const String functionName = "Autodesk::Revit::UI::RibbonPanel::AddStackedItems";
            if (null == item1)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 201, functionName), "item1");
            }
            if (null == item2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 204, functionName), "item2");
            }
            if (null == item3)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 207, functionName), "item3");
            }
            // Null and type checks run for all items before anything is created. Name uniqueness
            // is checked later, per item, while adding.
            if (false == canItemBeAddedToRowPanel(item1))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 210, functionName), "Item " + item1.Name + " is not supported as a stacked item.", "item1");
            }
            if (false == canItemBeAddedToRowPanel(item2))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 213, functionName), "Item " + item2.Name + " is not supported as a stacked item.", "item2");
            }
            if (false == canItemBeAddedToRowPanel(item3))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 216, functionName), "Item " + item3.Name + " is not supported as a stacked item.", "item3");
            }
            RibbonRowPanel rowPanel = new RibbonRowPanel();

            List<RibbonItem> newItems = new List<RibbonItem>();

            newItems.Add(addItemToRowPanel(rowPanel, item1));
            // Row breaks split the stack into rows. No break follows the last item.
            rowPanel.Items.Add(new RibbonRowBreak());

            newItems.Add(addItemToRowPanel(rowPanel, item2));
            rowPanel.Items.Add(new RibbonRowBreak());

            newItems.Add(addItemToRowPanel(rowPanel, item3));

            // The row panel joins the ribbon only after all of its items are placed.
            m_RibbonPanel.Source.Items.Add(rowPanel);

            GC.KeepAlive(this);
            return newItems;
        }

        /// <summary>
        /// (Beta) Add two stacked items; items in the same stack should have same shape.
        /// Ribbon item Textbox does not accept item row panel
        /// </summary>
        /// <param name="item1">The first ribbon item data which is stacked in the panel</param>
        /// <param name="item2">The second ribbon item data which is stacked in the panel</param>
        /// <remarks>this function will throw an exception if the ribbon item names already exist on the panel</remarks>        
        /// <returns>The list of ribbon items added</returns>
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2)
        {
            const String functionName = "Autodesk::Revit::UI::RibbonPanel::AddStackedItems";
            if (null == item1)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 172, functionName), "item1");
            }

            if (null == item2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 175, functionName), "item2");
            }

            // Same ordering as the three-item overload: every type is checked before any item is
            // created.
            if (false == canItemBeAddedToRowPanel(item1))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 178, functionName), "Item " + item1.Name + " is not supported as a stacked item.", "item1");
            }

            if (false == canItemBeAddedToRowPanel(item2))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 181, functionName), "Item " + item2.Name + " is not supported as a stacked item.", "item2");
            }

            RibbonRowPanel rowPanel = new RibbonRowPanel();

            List<RibbonItem> newItems = new List<RibbonItem>();

            newItems.Add(addItemToRowPanel(rowPanel, item1));
            rowPanel.Items.Add(new RibbonRowBreak());

            newItems.Add(addItemToRowPanel(rowPanel, item2));

            m_RibbonPanel.Source.Items.Add(rowPanel);

            GC.KeepAlive(this);
            return newItems;
        }
        /// <summary>
        /// This function will add a separate slide out panel after last large ribbon item on the panel. Stacked items can also be added to the slide out panel. 
        /// </summary>
        public void AddSlideOut()
        {
            // Only one slide-out is allowed per panel.
            if (m_bHasSlideOutPanel)
            {
                const String errMsg = "Slideout panel is already added to the current panel.";
                throw new Autodesk.Revit.Exceptions.InvalidOperationException(new FunctionId(SourceFile, 286, "Autodesk::Revit::UI::RibbonPanel::AddSlideOut"), errMsg);
            }

            // Items added after this break go to the slide-out part of the panel.
            m_RibbonPanel.Source.Items.Add(new RibbonPanelBreak());
            m_bHasSlideOutPanel = true;
        }
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

             RibbonPanel p = obj as RibbonPanel;
             if (null == p)
             {
                 return false;
             }
             // Equality is by the wrapped ribbon panel, so two wrappers of the same panel compare
             // equal.
             bool result =  (m_RibbonPanel.Equals(p.m_RibbonPanel));

             GC.KeepAlive(this);
             return result;
        }
        /// <summary>
        /// This function is to ensure all visible controls have unique names, which is the key to find the control faster. 
        /// </summary>
        /// <param name="newItemName">New item name</param>
        internal void verifyNameExclusive(String newItemName)
        {
            // Uses the default, case-sensitive string comparer, and uniqueness is per panel only.
            // A null name makes ContainsKey throw.
            if (m_ItemsNameDictionary.ContainsKey(newItemName))
            {
                const String argName = "newItemName";
                const String functionName = "Autodesk::Revit::UI::RibbonPanel::verifyNameExclusive";
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 307, functionName), "The name already exists:" + newItemName, argName);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// This function is to add the ribbon item to the RibbonRowPanel, also handles the name dictionary. 
        /// </summary>
        /// <param name="rowPanel">The RibbonRowPanel where the item is added</param>
        /// <param name="item">The Ribbon item to be added to the row panel</param>
        /// <remarks>this function throws an exception if the item name already
        /// exists on the panel</remarks>
        /// <returns>The Ribbon item added to the row panel</returns>
        private RibbonItem addItemToRowPanel(RibbonRowPanel rowPanel, RibbonItemData item)
        {
            const String functionName = "Autodesk::Revit::UI::RibbonPanel::addItemToRowPanel";
            if (null == item)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 237, functionName), "item");
            }

            //item name must be unique because this is the key into our ribbon items dictionary
            verifyNameExclusive(item.Name);

            RibbonItem newItem;
            Type itemType = item.GetType();
            String panelId = m_RibbonPanel.Source.Id;

            if (itemType.Equals(typeof(PushButtonData)))
            {
                // true asks for the small, stacked form of the button.
                newItem = PushButtonData.createPushButton(item as PushButtonData, true, panelId);
            }
            else if (itemType.Equals(typeof(PulldownButtonData)))
            {
                newItem = PulldownButtonData.createPulldownButton(item as PulldownButtonData, true, panelId);
            }
            else if (itemType.Equals(typeof(SplitButtonData)))
            {
                newItem = SplitButtonData.createSplitButton(item as SplitButtonData, true, panelId);
            }
            else if (itemType.Equals(typeof(ComboBoxData)))
            {
                newItem = ComboBoxData.createComboBox(item as ComboBoxData, panelId);
            }
            else if (itemType.Equals(typeof(TextBoxData)))
            {
                newItem = TextBoxData.createTextBox(item as TextBoxData, panelId);
            }
            else
            {
                const String argName = "item";
                const String message = "Type of item data unrecognized in addItemToRowPanel()";
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId(SourceFile, 274, functionName), message, argName);
            }

            rowPanel.Items.Add(newItem.getRibbonItem());
            m_ItemsNameDictionary.Add(item.Name, newItem);

            GC.KeepAlive(this);
            return newItem;
        }

        /// <summary>
        /// This function checks to make sure only certain types of item data can be added to rowpanel
        /// </summary>
        /// <param name="itemData">Item data to check whether it can be added to row panel</param>
        /// <remarks>this function will throw an exception if the item data is null</remarks>
        /// <returns>True if the item data can be added to row panel, false if it cannot</returns>
        private bool canItemBeAddedToRowPanel(RibbonItemData itemData)
        {
            if (null == itemData)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId(SourceFile, 314, "Autodesk::Revit::UI::RibbonPanel::canItemBeAddedToRowPanel"), "itemData");
            }
            Type itemType = itemData.GetType();

            // Keep this list in step with the branches of addItemToRowPanel. Otherwise an item
            // could pass this check and then be rejected partway through building a stack.
            if (!(itemType.Equals(typeof(PushButtonData)) ||
                itemType.Equals(typeof(PulldownButtonData)) ||
                itemType.Equals(typeof(SplitButtonData)) ||
                itemType.Equals(typeof(ComboBoxData)) ||
                itemType.Equals(typeof(TextBoxData))))
            {
                GC.KeepAlive(this);
                return false;
            }
            return true;

        } // end of canItemBeAddedToRowPanel
    }
}
