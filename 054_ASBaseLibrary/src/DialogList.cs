/*
 * Keeps an ordered set of property-page dialogs in a Visual Basic Collection, along with
 * sheet-level settings (main title, first-page bitmap, resize option) that are only stored here.
 * Add stamps each page with its title before storing it. UpdateDisplays asks every stored page to
 * refresh, in the order the pages were added. The internal indexer, Count, Remove and enumerator
 * give the rest of the assembly access to the same collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ASBaseLibrary
{
    public class DialogList : IEnumerable
    {
        /// <summary>
        /// This is a Visual Basic Collection, so a numeric index is a 1-based position and a string
        /// index is looked up as a key.
        /// </summary>
        private Microsoft.VisualBasic.Collection m_Collection;
        private int m_MainTitle;
        private int m_FirstPageBitmap;
        private AstSTEELAUTOMATIONLib.eGUIDimension m_ResizeOption;

        public DialogList()
        {
            m_Collection = new Microsoft.VisualBasic.Collection();
        }

        public int MainTitle
        {
            get
            {
                return m_MainTitle;
            }
            set
            {
                m_MainTitle = value;
            }
        }

        public int FirstPageBitmap
        {
            get
            {
                return m_FirstPageBitmap;
            }
            set
            {
                m_FirstPageBitmap = value;
            }
        }

        public AstSTEELAUTOMATIONLib.eGUIDimension ResizeOption
        {
            get
            {
                return m_ResizeOption;
            }
            set
            {
                m_ResizeOption = value;
            }
        }

        public void UpdateDisplays()
        {
            // Every stored item is cast to ASPropertyPageBase, which holds because Add only
            // accepts that type.
            foreach (ASPropertyPageBase iDialog in m_Collection)
            {
                iDialog.UpdateDisplay();
            }
        }

        /// <summary>
        /// The title is set before the page is stored. No key is given, so the page can be reached
        /// only by its 1-based position.
        /// </summary>
        public void Add(ASPropertyPageBase NewDialog, int Title)
        {
            NewDialog.DialogTitle = Title;
            m_Collection.Add(NewDialog);
        }

        internal ASPropertyPageBase this[object vntIndexKey]
        {
            get
            {
                ASPropertyPageBase Item = (ASPropertyPageBase)m_Collection[vntIndexKey];
                return Item;
            }
        }

        internal int Count
        {
            get
            {
                int Count = m_Collection.Count;
                return Count;
            }
        }

        internal void Remove(ref object vntIndexKey)
        {
            if (m_Collection[vntIndexKey] != null)
            {
                // A string goes to the key overload. Any other value is converted to an int and
                // removes by 1-based position, so 2 removes the second page added.
                if (vntIndexKey is string)
                {
                    m_Collection.Remove((string)vntIndexKey);
                }
                else
                {
                    m_Collection.Remove(Convert.ToInt32(vntIndexKey));
                }
            }

        }

        internal IEnumerator GetEnumerator()
        {
            IEnumerator GetEnumerator = m_Collection.GetEnumerator();
            return GetEnumerator;
        }

        /// <summary>
        /// A foreach from outside the assembly lands here, because the other GetEnumerator is
        /// internal. Both yield the pages in the order they were added.
        /// </summary>
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

}
