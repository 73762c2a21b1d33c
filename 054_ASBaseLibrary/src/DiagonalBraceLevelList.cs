using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ASBaseLibrary
{
    public partial class DiagonalBraceLevelList
    {
        /// <summary>
        /// A combo box shows the checked levels as text, and a CheckedListBox below it is shown and
        /// hidden in place of the combo's own dropdown.
        /// </summary>
        public DiagonalBraceLevelList()
        {
            InitializeComponent();
        }

        //Control(s) which need custom event handllers
        private ComboBox _RailLevelCombo;
        internal virtual ComboBox RailLevelCombo
        {
            get { return _RailLevelCombo; }
            // The old control's handler is removed before the new one is hooked, so swapping
            // controls never leaves MouseDown wired to both. A fresh delegate still removes the
            // old one because delegates compare by target and method.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler RailLevelCombo_MouseDownHandler = new MouseEventHandler(RailLevelCombo_MouseDown);
                if (_RailLevelCombo != null)
                {
                    _RailLevelCombo.MouseDown -= RailLevelCombo_MouseDownHandler;
                }

                _RailLevelCombo = value;

                if (_RailLevelCombo != null)
                {
                    _RailLevelCombo.MouseDown += RailLevelCombo_MouseDownHandler;
                }
            }
        }
        
        private CheckedListBox _RailLevelList;
        internal virtual CheckedListBox RailLevelList
        {
            get { return _RailLevelList; }
            // Same swap pattern as RailLevelCombo, for all three list handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                //Disconnect event handler(s)
                EventHandler RailLevelList_LostFocusHandler = new EventHandler(RailLevelList_LostFocus);
                ItemCheckEventHandler RailLevelList_ItemCheckHandler = new ItemCheckEventHandler(RailLevelList_ItemCheck);
                EventHandler RailLevelList_VisibleChangedHandler = new EventHandler(RailLevelList_VisibleChanged);

                if (_RailLevelList != null)
                {
                    _RailLevelList.LostFocus -= RailLevelList_LostFocusHandler;
                    _RailLevelList.ItemCheck -= RailLevelList_ItemCheckHandler;
                    _RailLevelList.VisibleChanged -= RailLevelList_VisibleChangedHandler;
                }

                //Stup the object up
                _RailLevelList = value;

                //Connect event handler(s)
                if (_RailLevelList != null)
                {
                    _RailLevelList.LostFocus += RailLevelList_LostFocusHandler;
                    _RailLevelList.ItemCheck += RailLevelList_ItemCheckHandler;
                    _RailLevelList.VisibleChanged += RailLevelList_VisibleChangedHandler;
                }
            }
        }


        //Control configuration
        public override Size MaximumSize
        {
            get { return base.MaximumSize;}
            set
            {
                base.MaximumSize = value;                
                // Leaves room for the combo above the list.
                RailLevelList.MaximumSize = new Size(value.Width, value.Height - RailLevelCombo.Height);
            }
        }

        protected override void OnCreateControl()
        {
            //Initial setup
            base.OnCreateControl();
            // The list starts hidden and Levels starts empty, whatever was set before creation.
            RailLevelList.Visible = false;
            this.SendToBack();
            m_Levels = "";
        }

        protected override void OnResize(EventArgs e)
        {
            //Resize - set width of child controls
            base.OnResize(e);
            RailLevelCombo.Width = this.Width;
            RailLevelList.Width = this.Width;            

            //Keep RailLevelList the same size as me
            RailLevelList.Height = this.Height - RailLevelCombo.Height;
            // The list sits directly below the combo. If the list's MaximumSize capped the height
            // just set, the next line shrinks the control to match. The resize this raises finds
            // the sizes already consistent.
            RailLevelList.Location = new Point(0, RailLevelCombo.Height);

            //Keep my height the same - just display less to me
            this.Height = RailLevelCombo.Height + RailLevelList.Height;
        }

        
        private void RailLevelList_LostFocus(System.Object sender, System.EventArgs e)
        {
            //When the list clears, destroy it and move back

            //If the focus has moved to the combo, return so we allow the combo
            //'DownClick' event to fire which destroys the list
            if (RailLevelCombo.Focused)
            {
                // Focus moving to the combo keeps the list open so the combo's MouseDown can close
                // it. Hiding it here would make that click see a hidden list and reopen it.
                RailLevelList.Visible = true;
                this.BringToFront();
            }
            else
            {
                RailLevelList.Visible = false;
                this.SendToBack();
            }            
        }



        //Control aggregations
        public bool ListVisible
        {
            get { return RailLevelList.Visible; }
            set { RailLevelList.Visible = value; }
        }

        /// <summary>
        /// Levels is a comma-separated list of 1-based item numbers; e.g. "1,3" checks the first
        /// and third items.
        /// </summary>
        public string Levels
        {
            get { return m_Levels; }
            set
            {
                m_Levels = value;

                //Basic format checking
                if (m_Levels == null)
                {
                    m_Levels = "";
                }

                string[] Splitter = m_Levels.Split(new Char[] { ',' });

                //First clear the check all
                long ListIndex;
                // Everything is unchecked first, so levels not named in the new value end up
                // cleared.
                for (ListIndex = 0; ListIndex <= RailLevelList.Items.Count - 1; ListIndex++)
                {
                    RailLevelList.SetItemCheckState((int)ListIndex, CheckState.Unchecked);
                }

                //Now set the new levels
                foreach (string i in Splitter)
                {
                    // Empty entries, as in "1,,3" or after a trailing comma, are skipped.
                    if (i != "")
                    {
                        // A non-numeric entry throws from Convert.ToInt64.
                        ListIndex = Convert.ToInt64(i);    //Indexes are zero based, so -1

                        // Numbers outside 1 to the item count are ignored.
                        if (ListIndex > 0 & ListIndex <= RailLevelList.Items.Count)
                        {
                            // Each actual state change raises ItemCheck, which rebuilds m_Levels
                            // and the combo text from the list. After any change, the stored value
                            // is in list order with out-of-range numbers dropped.
                            RailLevelList.SetItemCheckState((int)ListIndex - 1, CheckState.Checked);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first click opens the list and the second closes it. The native dropdown is always
        /// cancelled.
        /// </summary>
        private void RailLevelCombo_MouseDown(System.Object sender, MouseEventArgs e)
        {
            // Click event on the combobox to drop down the list - cancel it
            RailLevelCombo.DroppedDown = false;

            //Pretend traditional behaviour of this control - first click drops it down.
            //Hide crappy standard behaviour of combo dropdown.
            if (!RailLevelList.Visible)
            {
                RailLevelList.Visible = true;
                this.BringToFront();
                RailLevelList.Focus();

                if (RailLevelList.SelectedIndex > -1)
                {
                    // Re-selects the current item so it is highlighted when the list opens.
                    RailLevelList.SetSelected(RailLevelList.SelectedIndex, true);
                }   
            }            
            else
            {
                //Second click (and therefore last) to hide
                RailLevelList.Visible = false;
                this.SendToBack();
            }
        }

        /// <summary>
        /// ItemCheck fires before the new state is applied, so the changed item is read from
        /// e.NewValue and the others from the list. For example, items 1 and 3 checked gives "1,3".
        /// </summary>
        private void RailLevelList_ItemCheck(System.Object sender, ItemCheckEventArgs e)
        {
            // Called when an item is checked/unchecked
            //Re-write the item in the combo
            m_Levels = "";
            
            for (int ListIndex = 0; ListIndex <= RailLevelList.Items.Count - 1; ListIndex++)
            {
                if (e.Index == ListIndex)
                {
                    //This is the one that was changed
                    if (e.NewValue == CheckState.Checked)
                    {
                        m_Levels = m_Levels + (ListIndex + 1).ToString() + ",";
                    }
                }
                else
                {
                    //Another level - use current value
                    if (RailLevelList.GetItemCheckState(ListIndex) == CheckState.Checked)
                    {
                        m_Levels = m_Levels + (ListIndex + 1).ToString() + ",";
                    }
                }
            }

            //Remove trailing comma
            if (m_Levels.Length != 0)
            {
                m_Levels = m_Levels.Substring(0, m_Levels.Length - 1);
            }
            
            // The combo holds a single item, the levels text, and selects it. In DropDownList
            // style nothing is shown without a selected item.
            RailLevelCombo.Items.Clear();
            RailLevelCombo.Items.Add(m_Levels);
            RailLevelCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// On show the list height is one line per item plus one. For example, 4 items at 13-pixel
        /// lines gives 65 pixels, and the list's MaximumSize can cap this.
        /// </summary>
        private void RailLevelList_VisibleChanged(object sender, EventArgs e)
        {
            //Scale the list depending on whether it is to be shown or hidden
            if (RailLevelList.Visible == false)
            {
                //Control has gone - return focus to the combo
                RailLevelCombo.Focus();
                // Every hide raises ChangeCompleted, whether or not any check changed.
                SendToBack();

                //Report completion
                if (ChangeCompletedEvent != null)
                    ChangeCompletedEvent();
            }
            else
            {
                //Control is available - add focus and restore list to bring in front of other controls
                RailLevelList.Height = (int)Math.Round((RailLevelList.Items.Count + 1) * RailLevelList.Font.GetHeight());
                this.BringToFront();
            }
        }

        private string m_Levels;

        
        /// <summary>
        /// Returns the index of the added item; item n is level n+1 in Levels.
        /// </summary>
        public int AddItems(object item,bool isChecked)
        {
            return RailLevelList.Items.Add(item, isChecked);
        }

        public int AddItems(object item, CheckState Check)
        {
            return RailLevelList.Items.Add(item, Check);
        }

        public int AddItems(object item)
        {
            return RailLevelList.Items.Add(item);
        }

        public void CleatItems()
        {
            RailLevelList.Items.Clear();
        }


        //Change completed event handling
        public event ChangeCompletedEventHandler ChangeCompleted
        {
            // Combines and swaps with compare-exchange, retrying if another thread changed the
            // field in between, so concurrent subscribers are not lost and no lock is taken.
            add
            {
                var oldEventHandler = ChangeCompletedEvent;
                ChangeCompletedEventHandler newEventHandler;
                ChangeCompletedEventHandler combinedHandler;
                do
                {
                    newEventHandler = oldEventHandler;
                    combinedHandler = (ChangeCompletedEventHandler)Delegate.Combine(newEventHandler, value);
                    oldEventHandler = Interlocked.CompareExchange(ref ChangeCompletedEvent, combinedHandler, newEventHandler);
                } while (ReferenceEquals(oldEventHandler, newEventHandler) == false);
            }
            // Same retry loop for removal.
            remove
            {
                var oldEventHandler = ChangeCompletedEvent;
                ChangeCompletedEventHandler newEventHandler;
                ChangeCompletedEventHandler reducedHandler;
                do
                {
                    newEventHandler = oldEventHandler;
                    reducedHandler = (ChangeCompletedEventHandler)Delegate.Remove(newEventHandler, value);
                    oldEventHandler = Interlocked.CompareExchange(ref ChangeCompletedEvent, reducedHandler, newEventHandler);
                } while (ReferenceEquals(oldEventHandler, newEventHandler) == false);
            }
        }
        public delegate void ChangeCompletedEventHandler();
        private ChangeCompletedEventHandler ChangeCompletedEvent;
    }
}
